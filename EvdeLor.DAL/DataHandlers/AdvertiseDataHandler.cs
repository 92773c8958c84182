using EvdeLor.DAL.DataContext;
using EvdeLor.DAL.Objects;
using EvdeLor.DAL.Base;
using System.Linq;
using System;
using System.Data.Entity;
using System.Collections.Generic;

namespace EvdeLor.DAL.DataHandlers
{
    public class AdvertiseDataHandler : GenericDataHandler<Advertise>
    {
        /// <summary>
        /// Constructor of AdvertiseDataHandler class
        /// </summary>
        /// <param name="db"></param>
        public AdvertiseDataHandler(EvdeLorScreenEntities db)
            : base(db)
        {

        }


        #region InsertMethodsOfAdvertiseDataHandler

        /// <summary>
        /// Adds advertise to Advertise table.
        /// </summary>
        /// <param name="pAdvertise"></param>
        public void InsertAdvertise(Advertise pAdvertise)
        {
            // New ads are always stored as active, whatever the caller set, so they show up in the
            // active-only queries.
            pAdvertise.IsActive = true;
            Add(pAdvertise);
        }

        #endregion

        #region UpdateMethodsOfAdvertiseDataHandler

        /// <summary>
        /// Updates advertise in Advertise table.
        /// </summary>
        /// <param name="pAdvertise"></param>
        public void UpdateAdvertise(Advertise pAdvertise)
        {
            Attach(pAdvertise);
        }

        #endregion

        #region SelectMethodsOfAdvertiseDataHandler

        /// <summary>
        /// Selects all advertises from Advertise table.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Advertise> SelectAllAdvertises()
        {
            // Only rows with IsActive equal to true are returned; ads set to false or null are
            // hidden.
            return Find(v => v.IsActive == true);
        }

        /// <summary>
        /// Selects all advertises with given Id from Advertise table.    
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Advertise SelectAdvertise(int id)
        {
            return SelectOne(v => v.Id == id);
        }

        /// <summary>
        /// Finds adverteses which are active in Advertise table.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Advertise> Find()
        {
            return Find(v => v.IsActive == true);
        }

        /// <summary>
        /// Selects advertise name and Id from Advertise table.
        /// The ones with already given banner ad type.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> SelectBannerAdTypeName()
        {
            // Type ids 1 and 3 go in this list. Type 3 is also in the standby list, so an ad of
            // that type appears in both.
            var query = from v in this.DataContext.Advertises.Where(x => x.AdTypeId == 1 || x.AdTypeId == 3).Where(x => x.IsActive == true)
                        orderby v.AdvertiseName
                        select new
                        {
                            v.AdvertiseName,
                            v.Id
                        };
            // Keyed by name, so of two active ads with the same name only the first is listed. Each
            // value is the Id boxed as object and must be cast back to int.
            return query.AsEnumerable().GroupBy(t => t.AdvertiseName).ToDictionary(g => g.Key, g => Convert.ChangeType(g.First().Id, typeof(object)));
        }


        /// <summary>
        /// Selects advertise name and Id from Advertise table.
        /// The ones with already given standby ad type.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> SelectStandByAdTypeName()
        {
            // Type ids 2 and 3 qualify here, and 3 is shared with the banner list.
            var query = from v in this.DataContext.Advertises.Where(x => x.AdTypeId == 2 || x.AdTypeId == 3).Where(x => x.IsActive == true)
                        orderby v.AdvertiseName
                        select new
                        {
                            v.AdvertiseName,
                            v.Id
                        };
            return query.AsEnumerable().GroupBy(t => t.AdvertiseName).ToDictionary(g => g.Key, g => Convert.ChangeType(g.First().Id, typeof(object)));
        }

        #endregion


    }
}
