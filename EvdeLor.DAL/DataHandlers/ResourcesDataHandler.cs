/*
 * Reads and writes Resource rows through the EvdeLorScreenEntities context passed to the base
 * GenericDataHandler. Almost every read keeps only rows whose IsActive flag is true;
 * GetAllResourceName is the one exception. The record queries project chosen columns into
 * anonymous objects and copy them into new Resource instances, leaving out the Resource1 binary
 * column. Only SelectResourceFromResourceName returns that binary content. Writes go through the
 * base Add, Attach and Delete helpers.
 */
using System.Collections.Generic;
using System.Linq;
using EvdeLor.DAL.Base;
using EvdeLor.DAL.DataContext;
using EvdeLor.DAL.Objects;

namespace EvdeLor.DAL.DataHandlers
{
    public class ResourcesDataHandler : GenericDataHandler<Resource>
    {
        public ResourcesDataHandler(EvdeLorScreenEntities db) : base(db)
        {

        }

        /// <summary>
        /// Sets IsActive to true before handing the object to the base Add, so a newly inserted
        /// resource shows up in the active-only queries below; any IsActive value the caller set is
        /// overwritten.
        /// </summary>
        public void InsertResource(Resource pResource)
        {
            pResource.IsActive = true;
            Add(pResource);
        }

        /// <summary>
        /// Does nothing beyond the base Attach call; no field of pResource is changed here.
        /// </summary>
        public void UpdateResource(Resource pResource)
        {
            Attach(pResource);
        }

        /// <summary>
        /// Returns every active resource as new Resource objects built from the projection, with
        /// Resource1 left unset. If no row is active, the list is empty.
        /// </summary>
        public IEnumerable<Resource> SelectAllResources()
        {
            List<Resource> tReturn = new List<Resource>();
            // The projection names each column to copy and leaves out Resource1, so the binary
            // content is not loaded for the list.
            var result = from x in DataContext.Resources
                         where x.IsActive == true
                         select new
                                    {
                                        x.Id, 
                                        x.Advertises, 
                                        x.CreatedBy, 
                                        x.CreatedDate, 
                                        x.ResourceName, 
                                        x.Extension, 
                                        x.IsActive, 
                                        x.Type, 
                                        x.UpdatedBy, 
                                        x.UpdatedDate
                                    };

            var resources = result.ToList();
            if (resources == null)
                return null;

            // Copies each projected row field by field into a fresh Resource, because the
            // anonymous type cannot be returned from the method.
            foreach (var lResource in resources)
            {
                Resource tResource = new Resource();
                tResource.Advertises = lResource.Advertises;
                tResource.CreatedBy = lResource.CreatedBy;
                tResource.CreatedDate = lResource.CreatedDate;
                tResource.Extension = lResource.Extension;
                tResource.Id = lResource.Id;
                tResource.IsActive = lResource.IsActive;
                tResource.ResourceName = lResource.ResourceName;
                tResource.Type = lResource.Type;
                tResource.UpdatedBy = lResource.UpdatedBy;
                tResource.UpdatedDate = lResource.UpdatedDate;
                tReturn.Add(tResource);
            }

            return tReturn;
        }

        /// <summary>
        /// Looks up an active resource by Id and returns a new Resource without Resource1. It
        /// returns null when no active row has that Id, including when the row exists but is
        /// inactive.
        /// </summary>
        public Resource SelectResource(int id)
        {
            var result = from x in DataContext.Resources
                         where x.IsActive == true && x.Id == id
                         select new
                                    {
                                        x.Id,
                                        x.Advertises,
                                        x.CreatedBy,
                                        x.CreatedDate,
                                        x.ResourceName,
                                        x.Extension,
                                        x.IsActive,
                                        x.Type,
                                        x.UpdatedBy,
                                        x.UpdatedDate
                                    };

            var resource = result.FirstOrDefault();
            if (resource == null)
                return null;

            return new Resource
                       {
                            Advertises = resource.Advertises,
                            CreatedBy = resource.CreatedBy,
                            CreatedDate = resource.CreatedDate,
                            Extension = resource.Extension,
                            Id = resource.Id,
                            IsActive = resource.IsActive,
                            ResourceName = resource.ResourceName,
                            Type = resource.Type,
                            UpdatedBy = resource.UpdatedBy,
                            UpdatedDate = resource.UpdatedDate
                       };
        }

        /// <summary>
        /// Same lookup as the Id overload, but matched on ResourceName. FirstOrDefault without an
        /// ordering means that if several active rows share a name, any one of them may be
        /// returned.
        /// </summary>
        public Resource SelectResource(string pResourceName)
        {
            var result = from x in DataContext.Resources
                         where x.IsActive == true && x.ResourceName == pResourceName
                         select new
                                    {
                                        x.Id,
                                        x.Advertises,
                                        x.CreatedBy,
                                        x.CreatedDate,
                                        x.ResourceName,
                                        x.Extension,
                                        x.IsActive,
                                        x.Type,
                                        x.UpdatedBy,
                                        x.UpdatedDate
                                    };

            var resource = result.FirstOrDefault();
            if (resource == null)
                return null;

            return new Resource
            {
                Advertises = resource.Advertises,
                CreatedBy = resource.CreatedBy,
                CreatedDate = resource.CreatedDate,
                Extension = resource.Extension,
                Id = resource.Id,
                IsActive = resource.IsActive,
                ResourceName = resource.ResourceName,
                Type = resource.Type,
                UpdatedBy = resource.UpdatedBy,
                UpdatedDate = resource.UpdatedDate
            };
        }

        /// <summary>
        /// Builds the same active, Resource1-free list as SelectAllResources, iterating the
        /// materialized query directly.
        /// </summary>
        public IEnumerable<Resource> Find()
        {
            List<Resource> tReturn = new List<Resource>();
            var result = from x in DataContext.Resources
                         where x.IsActive == true
                         select new
                         {
                             x.Id,
                             x.Advertises,
                             x.CreatedBy,
                             x.CreatedDate,
                             x.ResourceName,
                             x.Extension,
                             x.IsActive,
                             x.Type,
                             x.UpdatedBy,
                             x.UpdatedDate
                         };
            
            foreach (var lResource in result.ToList())
            {
                Resource tResource = new Resource();
                tResource.Advertises = lResource.Advertises;
                tResource.CreatedBy = lResource.CreatedBy;
                tResource.CreatedDate = lResource.CreatedDate;
                tResource.Extension = lResource.Extension;
                tResource.Id = lResource.Id;
                tResource.IsActive = lResource.IsActive;
                tResource.ResourceName = lResource.ResourceName;
                tResource.Type = lResource.Type;
                tResource.UpdatedBy = lResource.UpdatedBy;
                tResource.UpdatedDate = lResource.UpdatedDate;
                tReturn.Add(tResource);
            }
            return tReturn;
        }

        /// <summary>
        /// Maps Id to ResourceName for active rows of the given Type, for example Type "x" with
        /// rows (3,"a") and (5,"b") gives {3:"a", 5:"b"}. ToDictionary throws if two selected rows
        /// share an Id.
        /// </summary>
        public Dictionary<int,string> SelectResourceName(string pType)
        {
            var result = from x in DataContext.Resources
                         where x.Type == pType && x.IsActive == true
                         select new { x.Id , x.ResourceName } ;
            
            return result.ToDictionary(t => t.Id, t => t.ResourceName);
        }

        /// <summary>
        /// Returns only the names of active resources of the given Type, in the order the database
        /// returns them, with no de-duplication.
        /// </summary>
        public List<string> SelectResourceNameForLayout(string pType)
        {
            var result = from x in DataContext.Resources
                         where x.Type == pType && x.IsActive == true
                         select x.ResourceName;

            return result.ToList();

        }

        /// <summary>
        /// Returns the Resource1 bytes of the first active resource with this name, or null when
        /// the name is null or no active row matches. A null name returns early without querying.
        /// </summary>
        public byte[] SelectResourceFromResourceName(string pResourceName)
        {
            if (pResourceName != null)
            {
                // Unlike the other lookups, this loads the whole entity so that Resource1 is
                // available.
                Resource tResource = DataContext.Resources.FirstOrDefault(x => x.ResourceName == pResourceName && x.IsActive == true);
                return tResource != null ? tResource.Resource1 : null;
            }
            return null;
        }

        /// <summary>
        /// Has no IsActive filter, so inactive resource names are listed too, and a name appears
        /// once per row that carries it.
        /// </summary>
        public List<string> GetAllResourceName()
        {
            var result = from x in DataContext.Resources
                         select x.ResourceName;
            return result.ToList();
        }

        /// <summary>
        /// Looks the row up through SelectResource(int), so only an active resource is found. The
        /// object passed to the base Delete is the newly built copy that method returns, not a row
        /// loaded from the context.
        /// </summary>
        public void DeleteResource(int pID)
        {
            Resource tResource = SelectResource(pID);
            Delete(tResource);
        }
    }
}
