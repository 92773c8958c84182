using EvdeLor.DAL.DataContext;
using EvdeLor.DAL.Objects;
using EvdeLor.DAL.Base;
using System.Collections.Generic;
using System.Linq;
using System;

namespace EvdeLor.DAL.DataHandlers
{
    public class CampaignDataHandler : GenericDataHandler<Campaign>
    {
        /// <summary>
        /// Constructor of CampaignDataHandler class
        /// </summary>
        /// <param name="db"></param>
        public CampaignDataHandler(EvdeLorScreenEntities db)
            : base(db)
        {

        }


        #region InsertMethodsOfCampaignDataHandler

        /// <summary>
        /// Adds campaign to Campaign table.
        /// </summary>
        /// <param name="pCampaign"></param>
        public void InsertCampaign(Campaign pCampaign)
        {
            // New campaigns are always stored as active, overriding the caller's value; IsEnabled
            // is kept as given.
            pCampaign.IsActive = true;
            Add(pCampaign);
        }

        #endregion

        #region UpdateMethodsOfCampaignDataHandler

        /// <summary>
        /// Updates campaign in Campaign table.
        /// </summary>
        /// <param name="pCampaign"></param>
        public void UpdateCampaign(Campaign pCampaign)
        {
            Attach(pCampaign);
        }

        #endregion

        #region SelectMethodsOfCampaignDataHandler

        /// <summary>
        /// Selects all campaigns from Campaign table.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Campaign> SelectAllCampaigns()
        {
            return Find(v => v.IsActive == true);
        }

        /// <summary>
        /// Selects all campaigns with given Id from Campaign table.    
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Campaign SelectCampaign(int id)
        {
            return SelectOne(v => v.Id == id);
        }

        /// <summary>
        /// Finds campaign which are active in Campaign table.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Campaign> Find()
        {
            return Find(v => v.IsActive == true);
        }

        /// <summary>
        /// Selects today's campaign which are active in Campaign table.
        /// </summary>
        /// <returns></returns>
        public List<Campaign> SelectTodaysCampaign()
        {
            // Campaigns running now, with both bounds inclusive; IsEnabled is not checked.
            // Example: a campaign from 09:00 to 17:00 is still included at exactly 17:00.
            return Find(v => v.IsActive == true && DateTime.Now >= v.StartDate && DateTime.Now <= v.EndDate).ToList();
        }


        /// <summary>
        /// Selects future campaigns which are active in Campaign table.
        /// </summary>
        /// <returns></returns>
        public List<Campaign> SelectFutureCampaigns()
        {

            // Needs both IsActive and IsEnabled. Only the end has to lie ahead, so a campaign that
            // started yesterday and ends tomorrow also qualifies.
            return Find(v => v.IsActive == true && v.IsEnabled == true && (v.StartDate > DateTime.Now || v.EndDate > DateTime.Now) ).ToList();
        }

        #endregion


    }
}
