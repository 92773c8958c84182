/*
 * Business-layer service for stored resources. Each method that reaches the data layer opens an
 * EFUnitOfWork, builds a ResourcesDataHandler on its DataContainer and makes one handler call,
 * committing for insert, update and delete. Insert and update stamp the current user and local
 * time onto the caller's model before converting it to a Resource entity. Reads come back in three
 * forms: ResourceModel objects through the null-in-null-out converter, raw Resource entities from
 * Find, or names, name maps and byte arrays passed straight through from the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvdeLor.DAL.Objects;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Utils;
using EvdeLor.DAL.DataHandlers;
using System.Data.Objects;

namespace EvdeLor.BAL.Managers
{
    /// <summary>
    /// Resource Manager
    /// </summary>
    public class ResourceManager
    {

        /// <summary>
        /// CreatedBy and CreatedDate are written onto the caller's model before conversion. The
        /// returned Id is read from the converted Resource after the commit.
        /// </summary>
        public int InsertResource(ResourceModel pResourceModel)
        {
            Resource lResource;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (ResourcesDataHandler lResourceDataHandler = new ResourcesDataHandler(lEFUnitOfWork.DataContainer))
                {
                    pResourceModel.CreatedBy = ConfigurationManager.CurrentUser.Id;
                    pResourceModel.CreatedDate = DateTime.Now;
                    lResource = ConvertResourceModelToResourceObject(pResourceModel);
                    lResourceDataHandler.InsertResource(lResource);
                    lEFUnitOfWork.CommitChanges();
                }
            }
            return lResource.Id;
        }

          /// <summary>
          /// Stamps UpdatedBy and UpdatedDate. The creation fields go to the handler as the model
          /// holds them, so a model loaded through SelectResource keeps them.
          /// </summary>
          public void UpdateResource(ResourceModel pResourceModel)
        {
            Resource lResource;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (ResourcesDataHandler lResourceDataHandler = new ResourcesDataHandler(lEFUnitOfWork.DataContainer))
                {
                    pResourceModel.UpdatedBy = ConfigurationManager.CurrentUser.Id;
                    pResourceModel.UpdatedDate = DateTime.Now;
                    lResource = ConvertResourceModelToResourceObject(pResourceModel);
                    lResourceDataHandler.UpdateResource(lResource);
                    lEFUnitOfWork.CommitChanges();
                }
            }
        }


        /// <summary>
        /// Passes the id straight to the handler and commits, with no read first. Unlike
        /// DeviceManager.DeleteDevice, nothing here looks at IsActive.
        /// </summary>
        public void DeleteResources(int id)
        {
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (ResourcesDataHandler lResourceDataHandler = new ResourcesDataHandler(lEFUnitOfWork.DataContainer))
                {

                    lResourceDataHandler.DeleteResource(id);
                    lEFUnitOfWork.CommitChanges();
                }
            }
        }


        /// <summary>
        /// Select All Resources
        /// </summary>
        /// <returns></returns>
        public List<ResourceModel> SelectAllResources()
        {   
            
            // Each entity is converted one by one. A null entry would become a null model, since
            // the converter returns null for null.
            ResourceModel lResourceModel;
            List<ResourceModel> lResourceModelList = new List<ResourceModel>();
            IEnumerable<Resource> lResourcesList;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (ResourcesDataHandler lResourceDataHandler = new ResourcesDataHandler(lEFUnitOfWork.DataContainer))
                {
                    lResourcesList = lResourceDataHandler.SelectAllResources();
                }
            }
            foreach (Resource lResource in lResourcesList)
            {
                lResourceModel = ConvertResourceObjectToResourceModel(lResource);
                lResourceModelList.Add(lResourceModel);
            }
            return lResourceModelList;
        }

        /// <summary>
        /// Select Resource By Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ResourceModel SelectResource(int id)
        {
            // A null from the handler reaches the caller as null through the converter.
            Resource lResource;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (ResourcesDataHandler lResourceDataHandler = new ResourcesDataHandler(lEFUnitOfWork.DataContainer))
                {
                    lResource = lResourceDataHandler.SelectResource(id);
                }
            }
            return ConvertResourceObjectToResourceModel(lResource);
        }


        /// <summary>
        /// Select Resource By ResourceName
        /// </summary>
        /// <param name="pResourceName"></param>
        /// <returns></returns>
        public ResourceModel SelectResource(string pResourceName)
        {
            // Name-based counterpart of SelectResource(int), with the same null rule.
            Resource lResource;
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (ResourcesDataHandler lResourceDataHandler = new ResourcesDataHandler(lEFUnitOfWork.DataContainer))
                {
                    lResource = lResourceDataHandler.SelectResource(pResourceName);
                }
            }
            return ConvertResourceObjectToResourceModel(lResource);
        }

        public List<Resource> Find()
        {
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (ResourcesDataHandler lResourceDataHandler = new ResourcesDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // Returns DAL Resource entities without conversion. ToList reads them before
                    // the handler and unit of work are disposed.
                    return lResourceDataHandler.Find().ToList();
                }
            }
        }

        public ResourceModel ConvertResourceObjectToResourceModel(Resource pResource)
        {
            // Null in gives null out. Otherwise it copies ten fields, the same ten the reverse
            // converter sets, so a read-then-UpdateResource round trip carries Resource1 and
            // Extension back unchanged.
            if (pResource == null)
                    return null;
            return new ResourceModel
            {
                Id = pResource.Id,
                ResourceName = pResource.ResourceName,
                Type=pResource.Type,
                Resource1 = pResource.Resource1,
                Extension =pResource.Extension,
                IsActive = pResource.IsActive,
                CreatedBy = pResource.CreatedBy,
                CreatedDate = pResource.CreatedDate,
                UpdatedBy = pResource.UpdatedBy,
                UpdatedDate = pResource.UpdatedDate
            };
        }

        /// <summary>
        /// There is no null check here, unlike the reverse converter, so callers must pass a model.
        /// </summary>
        public Resource ConvertResourceModelToResourceObject(ResourceModel pResourceModel)
        {

            return new Resource
            {
                Id = pResourceModel.Id,
                ResourceName = pResourceModel.ResourceName,
                Type = pResourceModel.Type,
                Extension = pResourceModel.Extension,
                Resource1 = pResourceModel.Resource1,
                IsActive = pResourceModel.IsActive,
                CreatedBy = pResourceModel.CreatedBy,
                CreatedDate = pResourceModel.CreatedDate,
                UpdatedBy= pResourceModel.UpdatedBy,
                UpdatedDate= pResourceModel.UpdatedDate,
            };
        }


        /// <summary>
        /// SelectResourceName
        /// </summary>
        /// <param name="sType"></param>
        /// <returns></returns>
        public Dictionary <int ,string > SelectResourceName(string sType)
        {
          
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (ResourcesDataHandler lResourceDataHandler = new ResourcesDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // Returns the handler's int-keyed string dictionary untouched, with sType
                    // handed to the handler as is.
                    return   lResourceDataHandler.SelectResourceName(sType);
                }
            }
        }
 public List<string>  SelectResourceNameForLayout(string sType)
        {
          
            using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
            {
                using (ResourcesDataHandler lResourceDataHandler = new ResourcesDataHandler(lEFUnitOfWork.DataContainer))
                {
                    // Takes the same kind of type argument as SelectResourceName, but the handler
                    // gives back a plain list of strings with no keys.
                    return   lResourceDataHandler.SelectResourceNameForLayout(sType);
                }
            }
    }
        /// <summary>
        ///  takes the name of the resource and gives the resource
        /// </summary>
        /// <param name="pResourceName"></param>
        /// <returns></returns>
            public Byte[] SelectResourceFromResourceName(string pResourceName)
            {
                using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
                {
                    using (ResourcesDataHandler lResourceDataHandler = new ResourcesDataHandler(lEFUnitOfWork.DataContainer))
                    {
                        // Returns the handler's byte array directly, without building a
                        // ResourceModel. Returning inside the using blocks still disposes the
                        // handler and unit of work once the value is obtained.
                        return lResourceDataHandler.SelectResourceFromResourceName(pResourceName);
                    }
                }
            }

            /// <summary>
            /// Get Resource name from front end to check is that resource is availble or not
            /// </summary>
            /// <returns></returns>
            public List<string> GetAllResourceName()
            {
                using (EFUnitOfWork lEFUnitOfWork = new EFUnitOfWork())
                {
                    using (ResourcesDataHandler lResourceDataHandler = new ResourcesDataHandler(lEFUnitOfWork.DataContainer))
                    {
                        // Read-only: the list of names comes from the handler as is, with no
                        // commit.
                        return lResourceDataHandler.GetAllResourceName();
                    }
                }
           
            }
}
}
