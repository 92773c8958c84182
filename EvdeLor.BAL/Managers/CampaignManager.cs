/*
 * Creates, updates, soft-deletes and reads campaigns, converting between the Campaign entity and
 * CampaignModel with two mirrored mappings of the same fourteen fields. Each call opens its own
 * unit of work and data handler and disposes them before returning; read lists are materialized
 * inside that scope and converted afterwards. Writes stamp the creator or updater from
 * ConfigurationManager.CurrentUser and the local clock. Deletion runs through SelectCampaign and
 * UpdateCampaign.
 */
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Utils; 
using EvdeLor.DAL.DataHandlers;
using EvdeLor.DAL.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvdeLor.BAL.Managers
{
    public class CampaignManager
    {
        public int InsertCampaign(CampaignModel pCampaignModel)
        {
            Campaign campaignDAL;
            using (var unitOfWork = new EFUnitOfWork())
            using (var campaignHandler = new CampaignDataHandler(unitOfWork.DataContainer))
            {
                // Audit fields are set on the caller's model before conversion, so the caller's
                // object also carries them after the call.
                pCampaignModel.CreatedBy = ConfigurationManager.CurrentUser.Id;
                pCampaignModel.CreatedDate = DateTime.Now;
                campaignDAL = ConvertCampaignModelToCampaignObject(pCampaignModel);
                campaignHandler.InsertCampaign(campaignDAL);
                unitOfWork.CommitChanges();
            }
            // The Id is read from the entity after the commit, outside the unit of work.
            return campaignDAL.Id;
        }

        public void UpdateCampaign(CampaignModel  pCampaignModel)
        {
            Campaign campaignDAL;
            using (var unitOfWork = new EFUnitOfWork())
            using (var campaignHandler = new CampaignDataHandler(unitOfWork.DataContainer))
            {
                pCampaignModel.UpdatedBy = ConfigurationManager.CurrentUser.Id;
                pCampaignModel.UpdatedDate = DateTime.Now;
                // The entity is built fresh from the model, so every mapped field, including
                // CreatedBy and CreatedDate, is taken as the caller supplies it.
                campaignDAL = ConvertCampaignModelToCampaignObject(pCampaignModel);
                campaignHandler.UpdateCampaign(campaignDAL);
                unitOfWork.CommitChanges();
            }
        }

        /// <summary>
        /// Soft delete: the row stays and only IsActive is cleared, with UpdatedBy and UpdatedDate
        /// stamped by UpdateCampaign.
        /// </summary>
        public void DeleteCampaign(int id)
        {
            var campaignModel = SelectCampaign(id);
            // Only an active campaign is updated; any other IsActive value returns without a
            // write.
            if (campaignModel.IsActive == true)
            {
                campaignModel.IsActive = false;
                UpdateCampaign(campaignModel);
            }
        }
        public List<CampaignModel> SelectAllCampaigns()
        {
            CampaignModel campaignModel; 
            var lstCampaignModel = new List<CampaignModel>();
            List<Campaign> lstCampaignDAL;
            // ToList loads all rows before the unit of work is disposed; SelectFutureCampaigns and
            // SelectTodaysCampaign follow the same pattern.
            using (var unitOfWork = new EFUnitOfWork())
            using (var campaignHandler = new CampaignDataHandler(unitOfWork.DataContainer))
                lstCampaignDAL = campaignHandler.SelectAllCampaigns().ToList();
            foreach(var item in lstCampaignDAL)
            {
                campaignModel = ConvertCampaignObjectToCampaignModel(item);
                lstCampaignModel.Add(campaignModel);
            } 
            return lstCampaignModel;
        }

        /// <summary>
        /// Used by DeleteCampaign to load the current state before clearing IsActive.
        /// </summary>
        public CampaignModel SelectCampaign(int id)
        {
            Campaign campaignDAL;

            using (var unitOfWork = new EFUnitOfWork())
            using (var campaignHandler = new CampaignDataHandler(unitOfWork.DataContainer))
               campaignDAL = campaignHandler.SelectCampaign(id);
            return ConvertCampaignObjectToCampaignModel(campaignDAL);
        }

        /// <summary>
        /// Which campaigns count as future is decided by the data handler; this method only
        /// converts the result.
        /// </summary>
        public List<CampaignModel> SelectFutureCampaigns()
        {
            CampaignModel campaignModel;
            var lstCampaignModel = new List<CampaignModel>();
            List<Campaign> lstCampaignDAL;
            using (var unitOfWork = new EFUnitOfWork())
            using (var campaignHandler = new CampaignDataHandler(unitOfWork.DataContainer))
                lstCampaignDAL = campaignHandler.SelectFutureCampaigns().ToList();
            foreach (var item in lstCampaignDAL)
            {
                campaignModel = ConvertCampaignObjectToCampaignModel(item);
                lstCampaignModel.Add(campaignModel);
            }
            return lstCampaignModel;
        }

        /// <summary>
        /// Unlike the other reads, returns Campaign entities rather than models, materialized
        /// before the unit of work is disposed.
        /// </summary>
        public List<Campaign> Find()
        {
            using (var unitOfWork = new EFUnitOfWork())
            using (var campaignHandler = new CampaignDataHandler(unitOfWork.DataContainer))
                return campaignHandler.Find().ToList();
        }

        /// <summary>
        /// Copies fourteen fields one to one; the reverse mapping below must list the same fields,
        /// or a value is dropped on the round trip through UpdateCampaign.
        /// </summary>
        public CampaignModel ConvertCampaignObjectToCampaignModel(Campaign pCampaign)
        {
            return new CampaignModel
            {
                Id = pCampaign.Id,
                CampaignName = pCampaign.CampaignName,
                DeviceId = pCampaign.DeviceId,
                StartDate = pCampaign.StartDate,
                EndDate = pCampaign.EndDate,
                IsActive = pCampaign.IsActive,
                CreatedBy = pCampaign.CreatedBy,
                CreatedDate = pCampaign.CreatedDate,
                UpdatedBy = pCampaign.UpdatedBy,
                UpdatedDate = pCampaign.UpdatedDate,
                IsEnabled = pCampaign.IsEnabled,
                BannerAdId = pCampaign.BannerAdId,
                StandByAdId = pCampaign.StandByAdId,
                CampaignDescription = pCampaign.CampaignDescription,
            };
        }

        /// <summary>
        /// Used by InsertCampaign and UpdateCampaign, so any field left out here is not written to
        /// the new entity.
        /// </summary>
        public Campaign ConvertCampaignModelToCampaignObject(CampaignModel pCampaignModel)
        {
            return new Campaign
            {
                Id = pCampaignModel.Id,
                CampaignName = pCampaignModel.CampaignName,
                DeviceId = pCampaignModel.DeviceId,
                StartDate = pCampaignModel.StartDate,
                EndDate = pCampaignModel.EndDate,
                IsActive = pCampaignModel.IsActive,
                CreatedBy = pCampaignModel.CreatedBy,
                CreatedDate = pCampaignModel.CreatedDate,
                UpdatedBy = pCampaignModel.UpdatedBy,
                UpdatedDate = pCampaignModel.UpdatedDate,
                IsEnabled = pCampaignModel.IsEnabled,
                BannerAdId = pCampaignModel.BannerAdId,
                StandByAdId = pCampaignModel.StandByAdId,
                CampaignDescription = pCampaignModel.CampaignDescription
            };
        }

        /// <summary>
        /// Same as SelectFutureCampaigns, but with the handler's selection for today.
        /// </summary>
        public List<CampaignModel> SelectTodaysCampaign()
        {
            CampaignModel campaignModel;
            var lstCampaignModel = new List<CampaignModel>();
            List<Campaign> lstCampaignDAL;
            using (var unitOfWork = new EFUnitOfWork())
            using (var campaignHandler = new CampaignDataHandler(unitOfWork.DataContainer))
                lstCampaignDAL = campaignHandler.SelectTodaysCampaign().ToList();
            foreach (var item in lstCampaignDAL)
            {
                campaignModel = ConvertCampaignObjectToCampaignModel(item);
                lstCampaignModel.Add(campaignModel);
            }
            return lstCampaignModel;
        }
    }
}
