/*
 * Moves advertisements between the BAL model and the DAL entity, and each public operation opens
 * its own unit of work and data handler and disposes them before returning. Writes stamp the
 * caller's model with the current user's id and the current time, convert it to an entity, hand it
 * to the data handler and commit. Delete is a soft delete: SelectAdvertise followed by
 * UpdateAdvertise. Reads convert entities back to models after the context is disposed, which
 * works because the converters copy scalar fields only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvdeLor.BAL.Utils;
using EvdeLor.DAL.DataHandlers;
using EvdeLor.DAL.Objects;
using EvdeLor.BAL.Model;
using System.Windows.Controls;

namespace EvdeLor.BAL.Managers
{
    public class AdvertiseManager
    {
        #region Public Methods

        public int InsertAdvertise(AdvertiseModel pAdvertiseModel)
        {
            Advertise advertise;
            using (EFUnitOfWork unitOfWork = new EFUnitOfWork())
            using (AdvertiseDataHandler advertiseDataHandler = new AdvertiseDataHandler(unitOfWork.DataContainer))
            {
               
                // Needs ConfigurationManager.CurrentUser to be set; the stamps land on the
                // caller's model as well as on the saved entity.
                pAdvertiseModel.CreatedBy = ConfigurationManager.CurrentUser.Id;
                pAdvertiseModel.CreatedDate = DateTime.Now;
                advertise = ConvertAdvertiseModelToAdvertiseObject(pAdvertiseModel);
                advertiseDataHandler.InsertAdvertise(advertise);
                unitOfWork.CommitChanges();
            }
            // Read after CommitChanges, so the returned value is any key that the save assigned
            // and wrote back to this object.
            return advertise.Id;
        }

        public void UpdateAdvertise(AdvertiseModel pAdvertiseModel)
        {
            Advertise advertise;
            using (EFUnitOfWork unitOfWork = new EFUnitOfWork())
            using (AdvertiseDataHandler advertiseDataHandler = new AdvertiseDataHandler(unitOfWork.DataContainer))
            {
                // Only the Updated fields are stamped; the converter copies every other field as
                // given, so the model should carry the values loaded earlier, including CreatedBy
                // and CreatedDate.
                pAdvertiseModel.UpdatedBy = ConfigurationManager.CurrentUser.Id;
                pAdvertiseModel.UpdatedDate = DateTime.Now;
                advertise = ConvertAdvertiseModelToAdvertiseObject(pAdvertiseModel);
                advertiseDataHandler.UpdateAdvertise(advertise);
                unitOfWork.CommitChanges();
            }
        }

        public void DeleteAdvertise(int id)
        {
            AdvertiseModel advertiseModel = SelectAdvertise(id);
            // IsActive is nullable, so null and false both skip the write; an active record costs
            // one read and one write in two separate units of work.
            if (advertiseModel.IsActive == true)
            {
                advertiseModel.IsActive = false;
                UpdateAdvertise(advertiseModel);
            }
        }


        public List<AdvertiseModel> SelectAllAdvertises()
        {
            AdvertiseModel advertiseModel;
            List<AdvertiseModel> advertiseModelList = new List<AdvertiseModel>();
            using (EFUnitOfWork unitOfWork = new EFUnitOfWork())
            using (AdvertiseDataHandler advertiseDataHandler = new AdvertiseDataHandler(unitOfWork.DataContainer))
            {
                // An empty result gives an empty list.
                foreach (Advertise advertise in advertiseDataHandler.SelectAllAdvertises().ToList())
                {
                    advertiseModel = ConvertAdvertiseObjectToAdvertiseModel(advertise);
                    advertiseModelList.Add(advertiseModel);
                }
            }
            return advertiseModelList;
        }

        public AdvertiseModel SelectAdvertise(int id)
        {
            Advertise advertise;
            using (EFUnitOfWork unitOfWork = new EFUnitOfWork())
            using (AdvertiseDataHandler advertiseDataHandler = new AdvertiseDataHandler(unitOfWork.DataContainer))
            {
                advertise = advertiseDataHandler.SelectAdvertise(id);
            }
            // If the handler returns null for an unknown id, the converter throws a
            // NullReferenceException when it reads Id.
            return ConvertAdvertiseObjectToAdvertiseModel(advertise);
        }

        public List<Advertise> Find()
        {
            // ToList reads the entities while the context is still open, and they are returned as
            // entities, not models.
            using (EFUnitOfWork unitOfWork = new EFUnitOfWork())
            using (AdvertiseDataHandler advertiseDataHandler = new AdvertiseDataHandler(unitOfWork.DataContainer))
                return advertiseDataHandler.Find().ToList();
        }

        /// <summary>
        /// Copies the eleven scalar fields; AdType and Resource on the new model stay null.
        /// </summary>
        public AdvertiseModel ConvertAdvertiseObjectToAdvertiseModel(Advertise pAdvertise)
        {
            return new AdvertiseModel
            {
                Id = pAdvertise.Id,
                AdvertiseName = pAdvertise.AdvertiseName,
                MediaType = pAdvertise.MediaType,
                VisibilityDuration = pAdvertise.VisibilityDuration,
                ResourceId = pAdvertise.ResourceId,
                AdTypeId = pAdvertise.AdTypeId,
                IsActive = pAdvertise.IsActive,
                CreatedBy = pAdvertise.CreatedBy,
                CreatedDate = pAdvertise.CreatedDate,
                UpdatedBy = pAdvertise.UpdatedBy,
                UpdatedDate = pAdvertise.UpdatedDate
            };
        }

        /// <summary>
        /// Reverse mapping of the same eleven fields, used by both insert and update.
        /// </summary>
        public Advertise ConvertAdvertiseModelToAdvertiseObject(AdvertiseModel pAdvertiseModel)
        {
            return new Advertise
            {
                Id = pAdvertiseModel.Id,
                AdvertiseName = pAdvertiseModel.AdvertiseName,
                MediaType = pAdvertiseModel.MediaType,
                VisibilityDuration = pAdvertiseModel.VisibilityDuration,
                ResourceId = pAdvertiseModel.ResourceId,
                AdTypeId = pAdvertiseModel.AdTypeId,
                IsActive = pAdvertiseModel.IsActive,
                CreatedBy = pAdvertiseModel.CreatedBy,
                CreatedDate = pAdvertiseModel.CreatedDate,
                UpdatedBy = pAdvertiseModel.UpdatedBy,
                UpdatedDate = pAdvertiseModel.UpdatedDate
            };
        }

        /// <summary>
        /// Passes the handler's dictionary through unchanged, as SelectStandByAdTypeName does.
        /// </summary>
        public Dictionary<string, object> SelectBannerAdTypeName()
        {
            using (EFUnitOfWork unitOfWork = new EFUnitOfWork())
            using (AdvertiseDataHandler advertiseDataHandler = new AdvertiseDataHandler(unitOfWork.DataContainer))
                return advertiseDataHandler.SelectBannerAdTypeName();
        }

        public Dictionary<string, object> SelectStandByAdTypeName()
        {
            using (EFUnitOfWork unitOfWork = new EFUnitOfWork())
            using (AdvertiseDataHandler advertiseDataHandler = new AdvertiseDataHandler(unitOfWork.DataContainer))
                return advertiseDataHandler.SelectStandByAdTypeName();
        }

        public string SelectAdvertiseNameFromId(int id)
        {
            Advertise advertise;
            using (EFUnitOfWork unitOfWork = new EFUnitOfWork())
            using (AdvertiseDataHandler advertiseDataHandler = new AdvertiseDataHandler(unitOfWork.DataContainer))
            {
                advertise = advertiseDataHandler.SelectAdvertise(id);
            }
            // Same lookup as SelectAdvertise, with the same null behaviour, but returns only the
            // name.
            return ConvertAdvertiseObjectToAdvertiseModel(advertise).AdvertiseName;
        }


        #endregion
    }
}
