/*
 * Drives the add or edit campaign dialog: the list screen sets ViewMode, CampaignModel and
 * FormTitle, then calls Init. Init loads the device and advert lookup dictionaries and, in edit
 * mode, rebuilds the selected dictionaries and advert lists from the model's stored XML id
 * strings. While the dialog is open, the view edits those selections and assigns TextBannerAd or
 * TextStandByAd, which OnPropertyChanged turns into SerializableId lists. SaveCampaign asks the
 * view to validate, writes the three serialized id strings onto the model, updates or inserts it,
 * closes the view and then sets DialogResult for the caller. The date properties have no fields of
 * their own; they write straight to the model and mark IsDirtyFlag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Waf.Applications;
using EvdeLor.BAL.Model;
using EvdeLor.BAL;
using EvdeLor.GUI.View.Campaign;
using EvdeLor.BAL.Managers;
using System.Data;
using System.Waf.Applications.Services;
using System.Waf.Presentation.Services;
using System.Windows;
using EvdeLor.GUI.ViewModel.Campaign;
using System.Net.Mime;
using Microsoft.Win32;
using EvdeLor.DAL;
using System.Windows.Media;
using GarbeRel.CommonUtility.Helper;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using Color = System.Windows.Media.Color;
using EvdeLor.GUI.ViewModel.Base;
using EvdeLor.GUI.View.Base;
using GUIResource = EvdeLor.GUI.Properties.Resource;

namespace EvdeLor.GUI.ViewModel.Campaign
{
    /// <summary>
    /// View model for the add/edit campaign dialog. Device and advert selections are held as
    /// name-to-id dictionaries and stored on the model as XML-serialized SerializableId lists.
    /// </summary>
    public class CampaignViewModel : Base.ViewModel
    {
        /// <summary>
        /// The caller assigns this before Init runs, and Init, the date properties and both save
        /// methods read it. The save methods write the serialized ids, and on insert the new Id,
        /// onto this same instance, which the list screen then adds to or swaps into its own list.
        /// </summary>
        public CampaignModel CampaignModel
        {
            get
            {
                return this._campaignModel;
            }
            set
            {
                this._campaignModel = value;
                base.RaisePropertyChanged("CampaignModel");
            }
        }

        /// <summary>
        /// There is no field behind this property: reads and writes go to CampaignModel directly,
        /// so the date lives only on the model and this setter raises no PropertyChanged of its
        /// own.
        /// </summary>
        public DateTime CampaignStartDate
        {
            get
            {
                if (CampaignModel != null)
                {
                    return CampaignModel.StartDate;
                }
                return DateTime.MinValue;
            }
            // When CampaignModel is null this setter throws, although the getter returns
            // DateTime.MinValue in that case.
            set
            {
                if (CampaignModel != null)
                {
                    // The new value is compared with the model's current date, so writing back an
                    // unchanged date leaves the dirty flag as it was.
                    if (CampaignModel.StartDate != value)
                    {
                        IsDirtyFlag = true;
                    }
                }
                CampaignModel.StartDate = value;
            }
        }

        /// <summary>
        /// Mirrors CampaignStartDate for the end date, with the same dirty check against the model
        /// value and the same direct write to CampaignModel.
        /// </summary>
        public DateTime CampaignEndDate
        {
            get
            {
                if (CampaignModel != null)
                {
                    return CampaignModel.EndDate;
                }
                return DateTime.MinValue;
            }
            set
            {
                if (CampaignModel != null)
                {
                    if (CampaignModel.EndDate != value)
                    {
                        IsDirtyFlag = true;
                    }
                }
                CampaignModel.EndDate = value;
            }
        }

        public DelegateCommand SaveCampaignCommand
        {
            get
            {
                return this._saveCampaignCommand;
            }
            set
            {
                this._saveCampaignCommand = value;
                base.RaisePropertyChanged("SaveCampaignCommand");
            }
        }

        /// <summary>
        /// Only CheckForDuplicateCampaignName fills this, and it reloads every campaign from
        /// storage on each call. It is a separate list from the list screen's CampaignList.
        /// </summary>
        public List<CampaignModel> CampaignList
        {
            get
            {
                return this._oCampaignList;
            }
            set
            {
                this._oCampaignList = value;
                base.RaisePropertyChanged("CampaignList");
            }
        }

        public string FormTitle
        {
            get
            {
                return this._formTitle;
            }
            set
            {
                this._formTitle = value;
                base.RaisePropertyChanged("FormTitle");
            }
        }


        public Dictionary<string, object> DeviceNameList
        {
            get
            {
                return this._deviceNameList;
            }
            set
            {
                this._deviceNameList = value;
                base.RaisePropertyChanged("DeviceNameList");
            }
        }

        /// <summary>
        /// Init's restore adds entries with device names as keys and ids as values.
        /// SerializingDeviceId reads only the values, so the keys serve purely as display text.
        /// </summary>
        public Dictionary<string, object> SelectedDeviceName
        {
            get
            {
                return this._selectedDeviceName;
            }
            set
            {
                this._selectedDeviceName = value;
                base.RaisePropertyChanged("SelectedDeviceName");
            }
        }

        public Dictionary<string, object> BannerAdList
        {
            get
            {
                return this._bannerAdList;
            }
            set
            {
                this._bannerAdList = value;
                base.RaisePropertyChanged("BannerAdList");
            }
        }

        /// <summary>
        /// Holds the banner selection as name to id. It becomes ListOfBannerAdvertise only when
        /// TextBannerAd is assigned, not when this dictionary is changed in place.
        /// </summary>
        public Dictionary<string, object> SelectedBannerAd
        {
            get
            {
                return this._selectedBannerAd;
            }
            set
            {
                this._selectedBannerAd = value;
                base.RaisePropertyChanged("SelectedBannerAd");
            }
        }

        /// <summary>
        /// The text itself is never read in this file. The setter always raises, so even assigning
        /// the same text again rebuilds the banner list in OnPropertyChanged.
        /// </summary>
        public string TextBannerAd
        {
            get
            {
                return this._textBannerAd;
            }
            set
            {
                this._textBannerAd = value;
                base.RaisePropertyChanged("TextBannerAd");
            }
        }

        public string TextStandByAd
        {
            get
            {
                return this._textStandByAd;
            }
            set
            {
                this._textStandByAd = value;
                base.RaisePropertyChanged("TextStandByAd");
            }
        }

        public Dictionary<string, object> StandByAdList
        {
            get
            {
                return this._standByAdList;
            }
            set
            {
                this._standByAdList = value;
                base.RaisePropertyChanged("StandByAdList");
            }
        }

        public Dictionary<string, object> SelectedStandByAd
        {
            get
            {
                return this._selectedStandByAd;
            }
            set
            {
                this._selectedStandByAd = value;
                base.RaisePropertyChanged("SelectedStandByAd");
            }
        }

        /// <summary>
        /// SerializingBannerId saves this list. Entries seeded by Init are the deserialized objects
        /// just as stored, while entries rebuilt in OnPropertyChanged carry an id and a name looked
        /// up from storage.
        /// </summary>
        public List<SerializableId> ListOfBannerAdvertise
        {
            get
            {
                return this._listOfBannerAdvertise;
            }
            set
            {
                this._listOfBannerAdvertise = value;
                base.RaisePropertyChanged("ListOfBannerAdvertise");
            }
        }

        public List<SerializableId> ListOfStandByAdvertise
        {
            get
            {
                return this._listOfStandByAdvertise;
            }
            set
            {
                this._listOfStandByAdvertise = value;
                base.RaisePropertyChanged("ListOfStandByAdvertise");
            }
        }


        private CampaignModel _campaignModel;

        private DelegateCommand _saveCampaignCommand;

        private List<CampaignModel> _oCampaignList;

        private string _formTitle;

        /// <summary>
        /// These collections start as empty instances because Init calls Add on them and
        /// OnPropertyChanged calls Clear on them, which both rely on the collections being
        /// non-null.
        /// </summary>
        private Dictionary<string, object> _deviceNameList = new Dictionary<string, object>();

        private Dictionary<string, object> _selectedDeviceName = new Dictionary<string, object>();

        private Dictionary<string, object> _bannerAdList = new Dictionary<string, object>();

        private Dictionary<string, object> _selectedBannerAd = new Dictionary<string, object>();

        private string _textBannerAd;

        private string _textStandByAd;

        private Dictionary<string, object> _standByAdList = new Dictionary<string, object>();

        private Dictionary<string, object> _selectedStandByAd = new Dictionary<string, object>();

        /// <summary>
        /// Set only when a date actually changes to a different value; assigning the same date
        /// leaves it false.
        /// </summary>
        public bool IsDirtyFlag = false;

        private List<SerializableId> _listOfBannerAdvertise = new List<SerializableId>();

        private List<SerializableId> _listOfStandByAdvertise = new List<SerializableId>();

        /// <summary>
        /// ViewMode, CampaignModel and FormTitle are not set here; the caller must assign them
        /// before calling Init.
        /// </summary>
        public CampaignViewModel(View.Base.IChildDialogView view)
            : base(view)
        {
            MessageService = new MessageService();
        }

        /// <summary>
        /// Lookup lists must be filled before the edit branch, which adds the saved selections from
        /// the model's serialized id strings.
        /// </summary>
        public void Init()
        {
            // The lookup lists are fetched from storage on the calling thread each time Init runs.
            FillDeviceNameList();
            FillBannerAdNameList();
            FillStandByAdNameList();
            SaveCampaignCommand = new DelegateCommand(SaveCampaign);
            if (ViewMode == Mode.Edit)
            {
                // In edit mode CampaignModel must already hold the stored XML strings. Each id
                // then costs one name lookup through a newly created manager.
                var oSerializableIdDevices = SerializationHelper.DeserializeObjectsByXmlSerializer<SerializableId>(CampaignModel.DeviceId);
                foreach (var oSerializableIdDevice in oSerializableIdDevices)
                {
                    // For example, stored device ids 3 and 7 that resolve to names N3 and N7 give
                    // SelectedDeviceName {N3: 3, N7: 7}. No device list is seeded, because
                    // SerializingDeviceId builds its ids from this dictionary at save time.
                    var iDeviceAddId = oSerializableIdDevice.SerializableItemId;
                    var sDeviceAddName = new DeviceManager().SelectDeviceNameFromId(oSerializableIdDevice.SerializableItemId);
                    // Dictionary.Add throws if two stored ids resolve to the same name, since
                    // names are the keys.
                    SelectedDeviceName.Add(sDeviceAddName, iDeviceAddId);
                }

                // Banner and stand-by adverts are saved from lists rather than from dictionaries,
                // so both the dictionary and the list are filled for them.
                var oSerializableIdBanners = SerializationHelper.DeserializeObjectsByXmlSerializer<SerializableId>(CampaignModel.BannerAdId);
                foreach (var oSerializableIdBanner in oSerializableIdBanners)
                {
                    var iBannerAdId = oSerializableIdBanner.SerializableItemId;
                    var sBannerAdName = new AdvertiseManager().SelectAdvertiseNameFromId(oSerializableIdBanner.SerializableItemId);
                    SelectedBannerAd.Add(sBannerAdName, iBannerAdId);
                    // The banner and stand-by lists are seeded here so that saving without
                    // touching those selectors keeps the stored adverts.
                    ListOfBannerAdvertise.Add(oSerializableIdBanner);
                }

                var oSerializableIdStandBys = SerializationHelper.DeserializeObjectsByXmlSerializer<SerializableId>(CampaignModel.StandByAdId);
                foreach (var oSerializableIdStandby in oSerializableIdStandBys)
                {
                    var iStandByAdId = oSerializableIdStandby.SerializableItemId;
                    var sStandByAdName = new AdvertiseManager().SelectAdvertiseNameFromId(oSerializableIdStandby.SerializableItemId);
                    SelectedStandByAd.Add(sStandByAdName, iStandByAdId);
                    ListOfStandByAdvertise.Add(oSerializableIdStandby);
                }
            }
        }

        /// <summary>
        /// The result flag is set only after a save succeeds; a failed validation returns before
        /// it, so the list screen ignores the dialog.
        /// </summary>
        private void SaveCampaign()
        {
            // When the view reports invalid data, nothing is written, the dialog stays open and
            // DialogResult keeps its previous value.
            if (!ViewCore.ValidateData())
            {
                return;
            }

            // Edit and add differ only in update versus insert; on insert the new Id is copied
            // back so the list screen can find the entry later.
            if (ViewMode == Mode.Edit)
            {
                EditCampaign();
            }
            else
            {
                SaveNewCampaign();
            }
            // CloseCommand has already run inside either branch by this point. The list screen
            // reads this flag only after OpenView returns, so it still sees the flag set.
            this.DialogResult = true;

        }

        private void EditCampaign()
        {
            // All three id strings are rebuilt from the current selections immediately before the
            // update, replacing whatever the model held before.
            CampaignManager oCampaignManager = new CampaignManager();
            CampaignModel.DeviceId = SerializingDeviceId();
            CampaignModel.BannerAdId = SerializingBannerId();
            CampaignModel.StandByAdId = SerializingStandById();

            oCampaignManager.UpdateCampaign(CampaignModel);

            // This closes the dialog before SaveCampaign sets DialogResult.
            CloseCommand.Execute(null);
        }

        private void SaveNewCampaign()
        {
            CampaignManager oCampaignManager = new CampaignManager();
            CampaignModel.DeviceId = SerializingDeviceId();
            CampaignModel.BannerAdId = SerializingBannerId();
            CampaignModel.StandByAdId = SerializingStandById();
            // If InsertCampaign throws, Id, the close and DialogResult are all skipped, but the
            // serialized id strings have already been written onto the model.
            CampaignModel.Id = oCampaignManager.InsertCampaign(CampaignModel);

            CloseCommand.Execute(null);
        }

        #region "Get Name and ID"

        /// <summary>
        /// Replaces the whole dictionary, so the setter raises DeviceNameList and any bound
        /// selector reloads from it.
        /// </summary>
        public void FillDeviceNameList()
        {
            var oDeviceManager = new DeviceManager();
            DeviceNameList = oDeviceManager.SelectDeviceName();
        }

        public void FillBannerAdNameList()
        {
            var oAdvertiseManager = new AdvertiseManager();
            BannerAdList = oAdvertiseManager.SelectBannerAdTypeName();
        }

        public void FillStandByAdNameList()
        {
            var oAdvertiseManager = new AdvertiseManager();
            StandByAdList = oAdvertiseManager.SelectStandByAdTypeName();
        }

        #endregion

        /// <summary>
        /// Returns true when the name is free. Names are compared trimmed and without case; in edit
        /// mode the campaign's own row is left out.
        /// </summary>
        public bool CheckForDuplicateCampaignName()
        {
            // Reads all campaigns from storage on each call instead of using the list screen's
            // copy, so names saved since the dialog opened are also checked.
            var oCampaignManager = new CampaignManager();
            CampaignList = oCampaignManager.SelectAllCampaigns();

            if (ViewMode == Mode.Edit)
            {
                // Only a count of exactly one counts as a clash here, while add mode rejects any
                // match at all.
                if (CampaignList.Where(x => x.CampaignName.ToLower().Trim() == CampaignModel.CampaignName.ToLower().Trim() && x.Id != CampaignModel.Id).Count() == 1)
                {
                    return false;
                }
                return true;
            }
            else
            {
                // For example, a stored name "Summer " and a new name " summer" both compare as
                // "summer"; the count is 1 and the method returns false.
                if (CampaignList.Where(v => v.CampaignName.ToLower().Trim() == CampaignModel.CampaignName.ToLower().Trim()).Count() == 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Serializes the list exactly as it stands. With nothing selected, an empty list is
        /// serialized and no null is passed.
        /// </summary>
        public string SerializingBannerId()
        {
            //Serialize the Banner ID
            return SerializationHelper.SerializeObjectsByXmlSerializer<SerializableId>(ListOfBannerAdvertise);

        }

        public string SerializingStandById()
        {
            //Serialize the StandBy ID
            return SerializationHelper.SerializeObjectsByXmlSerializer<SerializableId>(ListOfStandByAdvertise);

        }

        /// <summary>
        /// Device ids are built from the current selection at save time; each value goes through
        /// Convert.ToInt16, so an id above 32767 throws OverflowException.
        /// </summary>
        public string SerializingDeviceId()
        {
            //Serialize the Device ID
            List<SerializableId> oSerializableIdList = new List<SerializableId>();
            // For example, {N3: 3, N7: 7} produces two SerializableId entries with ids 3 and 7.
            // The names are not stored, unlike entries rebuilt in OnPropertyChanged.
            foreach (KeyValuePair<string, object> selected in SelectedDeviceName)
            {
                SerializableId oSerializableId = new SerializableId();
                oSerializableId.SerializableItemId = Convert.ToInt16(selected.Value);
                oSerializableIdList.Add(oSerializableId);
            }

            return SerializationHelper.SerializeObjectsByXmlSerializer<SerializableId>(oSerializableIdList);
        }

        /// <summary>
        /// The TextBannerAd and TextStandByAd properties act as change signals: when either
        /// changes, the matching advert list is rebuilt from its selected dictionary.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The base handler runs first, so listeners hear of the property change before the
            // advert lists are rebuilt.
            base.OnPropertyChanged(e);

            // This cast runs for every property change, not only the two cases below, so ViewCore
            // must implement ICampaignView for any property set on this model.
            View.Campaign.ICampaignView view = (View.Campaign.ICampaignView)ViewCore;

            switch (e.PropertyName)
            {
                case "TextBannerAd":
                    // Cleared and refilled in full, so deselected adverts drop out; each entry's
                    // name is read from the advert manager once per item.
                    ListOfBannerAdvertise.Clear();
                    foreach (KeyValuePair<string, object> selected in SelectedBannerAd)
                    {
                        SerializableId oSerializableId = new SerializableId();
                        // Each selected value is converted twice and a new AdvertiseManager is
                        // created for each entry. The stored name is read from storage, not taken
                        // from the dictionary key.
                        oSerializableId.SerializableItemId = Convert.ToInt16(selected.Value);
                        oSerializableId.SerializableName = new AdvertiseManager().SelectAdvertiseNameFromId(Convert.ToInt16(selected.Value));
                        ListOfBannerAdvertise.Add(oSerializableId);
                    }

                    // The list is changed in place, so the change is raised by hand and the view
                    // is told to redraw.
                    RaisePropertyChanged("ListOfBannerAdvertise");
                    view.RefreshBannerAd();
                    break;
                // Applies the same full rebuild to the stand-by adverts, taking them from
                // SelectedStandByAd and telling the view through RefreshStandByAd.
                case "TextStandByAd":
                    ListOfStandByAdvertise.Clear();
                    foreach (KeyValuePair<string, object> selected in SelectedStandByAd)
                    {
                        SerializableId oSerializableId = new SerializableId();
                        oSerializableId.SerializableItemId = Convert.ToInt16(selected.Value);
                        oSerializableId.SerializableName = new AdvertiseManager().SelectAdvertiseNameFromId(Convert.ToInt16(selected.Value));
                        ListOfStandByAdvertise.Add(oSerializableId);
                    }

                    RaisePropertyChanged("ListOfStandByAdvertise");
                    view.RefreshStandByAd();
                    break;
            }
        }
    }
}
