/*
 * Backs the add/edit advert dialog: it fills the media type, resource and ad type pickers, keeps
 * the resource list in step with the chosen media type, and saves through AdvertiseManager. Before
 * Init, the caller sets ViewMode, AdvertiseModel and, for edits, CurrentAdType, because the fill
 * methods read them. A change of media type goes through OnPropertyChanged, which refills the
 * resource list and toggles a numeric control on the view. On save, the view validates its input,
 * the chosen display text becomes its enum name, and the selected keys are copied onto the model;
 * then DialogResult is set and the dialog closes. An edit that changes the ad type of an advert a
 * campaign uses is refused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Waf.Applications;
using System.Waf.Presentation.Services;
using GarbeRel.CommonUtility.Helper;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.Properties;
using EvdeLor.GUI.Utils;
using EvdeLor.GUI.View.Advertise;
using EvdeLor.GUI.View.Base;


namespace EvdeLor.GUI.ViewModel.Advertise
{

    public class AdvertiseViewModel : Base.ViewModel
    {
        #region Variables

        private string _formTitle = null;
        private AdvertiseModel _advertiseModel = null;
        private DelegateCommand _saveAdvertiseCommand = null;
        /// <summary>
        /// Filled only by CheckForDuplicateAdvertiseName, with a fresh read of every advert.
        /// </summary>
        List<AdvertiseModel> _oAdvertiseList = null;
        private List<string> _mediaTypesList = null;

        #endregion


        #region Properties
        /// <summary>
        /// The ad type the advert had before editing; it stays 0 when adding, where it is not read.
        /// </summary>
        public int CurrentAdType;
        public AdvertiseModel AdvertiseModel
        {
            get { return _advertiseModel; }
            set
            {
                _advertiseModel = value;
                RaisePropertyChanged("AdvertiseModel");
            }
        }

        public DelegateCommand SaveAdvertiseCommand
        {
            get { return _saveAdvertiseCommand; }
            set
            {
                _saveAdvertiseCommand = value;
                RaisePropertyChanged("SaveAdvertiseCommand");
            }
        }

        public List<AdvertiseModel> AdvertiseList
        {
            get { return _oAdvertiseList; }
            set
            {
                _oAdvertiseList = value;
                RaisePropertyChanged("AdvertiseList");
            }
        }

        public string FormTitle
        {
            get { return _formTitle; }
            set
            {
                _formTitle = value;
                RaisePropertyChanged("FormTitle");
            }
        }

        /// <summary>
        /// Holds the display texts in enum order from EnumsHelper; SelectedMediaType holds one of
        /// these texts, not an enum name.
        /// </summary>
        public List<string> MediaTypesList
        {
            get { return _mediaTypesList; }
            set
            {
                _mediaTypesList = value;
                RaisePropertyChanged("MediaTypesList");
            }
        }

        private string _selectedMediaType = null;
        public string SelectedMediaType
        {
            get { return _selectedMediaType; }
            set
            {
                _selectedMediaType = value;
                RaisePropertyChanged("SelectedMediaType");
            }
        }

        private Dictionary<int, string> _resourceNameList = null;
        public Dictionary<int, string> ResourceNameList
        {
            get
            {
                // An unset list reads as a new empty dictionary each time, so callers can count
                // and search it without a null check, but anything added to that dictionary is not
                // kept.
                if (_resourceNameList == null)
                {
                    return new Dictionary<int, string>();
                }
                return _resourceNameList;
            }
            set
            {
                _resourceNameList = value;
                RaisePropertyChanged("ResourceNameList");
            }
        }

        /// <summary>
        /// The default pair has Key 0 and a null Value; FillResourceNameList treats the null Value
        /// as "no match".
        /// </summary>
        private KeyValuePair<int, string> _selectedResourceName = default(KeyValuePair<int, string>);
        public KeyValuePair<int, string> SelectedResourceName
        {
            get { return _selectedResourceName; }
            set
            {
                _selectedResourceName = value;
                RaisePropertyChanged("SelectedResourceName");
            }
        }

        private Dictionary<int, string> _adTypeNameList = null;
        public Dictionary<int, string> AdTypeNameList
        {
            get { return _adTypeNameList; }
            set
            {
                _adTypeNameList = value;
                RaisePropertyChanged("AdTypeNameList");
            }
        }

        /// <summary>
        /// This stays at the default, Key 0, when no ad types exist or, in edit mode, when none
        /// matches the model's AdTypeId.
        /// </summary>
        private KeyValuePair<int, string> _selectedAdType = default(KeyValuePair<int, string>);
        public KeyValuePair<int, string> SelectedAdType
        {
            get { return _selectedAdType; }
            set
            {
                _selectedAdType = value;
                RaisePropertyChanged("SelectedAdType");
            }
        }

        #endregion


        #region Constructors

        public AdvertiseViewModel(IChildDialogView view)
            : base(view)
        {
            MessageService = new MessageService();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fill selection lists and create commands
        /// </summary>
        public void Init()
        {
            // Media types are filled first, because setting SelectedMediaType also fills the
            // resource list through OnPropertyChanged.
            FillMediaTypesList();
            FillAdTypeNameList();
            SaveAdvertiseCommand = new DelegateCommand(SaveAdvertise);
        }

        /// <summary>
        /// Save advertise Form
        /// </summary>
        private void SaveAdvertise()
        {
            IAdvertiseView oAdvertiseViewCore = (IAdvertiseView)ViewCore;
            // The view checks its own input; an invalid form leaves the dialog open and saves
            // nothing.
            if (!oAdvertiseViewCore.ValidateData()) return;

            if (ViewMode == Mode.Edit)
            {
                EditAdvertise();
            }
            else
            {
                SaveNewAdvertise();
            }
        }

        /// <summary>
        /// Edit advertise
        /// </summary>
        public void EditAdvertise()
        {
            // A refused type change shows the campaign error and leaves the dialog open with
            // nothing saved.
            if (CanAdvertiseTypeChange())
            {
                AdvertiseManager oAdvertiseManager = new AdvertiseManager();
                // The picker holds the display text, but the model stores the enum name, for
                // example "IMAGE", which the list view turns back into text.
                EnumsHelper.ResourceTypesEnum resourceType = EnumsHelper.getResourceTypesStringToEnum(SelectedMediaType);
                AdvertiseModel.MediaType = resourceType.ToString();
                AdvertiseModel.AdTypeId = SelectedAdType.Key;
                AdvertiseModel.ResourceId = SelectedResourceName.Key;

                oAdvertiseManager.UpdateAdvertise(AdvertiseModel);

                // The dialog closes, and reports the advert saved, only when the update succeeded.
                DialogResult = true;
                CloseCommand.Execute(null);
            }
        }

        /// <summary>
        /// Add new advertise
        /// </summary>
        private void SaveNewAdvertise()
        {
            AdvertiseManager oAdvertiseManager = new AdvertiseManager();
            EnumsHelper.ResourceTypesEnum resourceType = EnumsHelper.getResourceTypesStringToEnum(SelectedMediaType);

            AdvertiseModel.MediaType = resourceType.ToString();
            AdvertiseModel.AdTypeId = SelectedAdType.Key;
            AdvertiseModel.ResourceId = SelectedResourceName.Key;
            // InsertAdvertise returns the new record's Id; keeping it on the model lets the list
            // view find this entry by Id later.
            AdvertiseModel.Id = oAdvertiseManager.InsertAdvertise(AdvertiseModel);

            DialogResult = true;
            CloseCommand.Execute(null);
        }

        public void FillMediaTypesList()
        {
            MediaTypesList = EnumsHelper.GetResourceTypesEnumToString();
            if (ViewMode == Mode.Add)
            {
                // A new advert starts on the first entry, which is the image text.
                SelectedMediaType = MediaTypesList[0];
            }
            else
            {
                // In edit mode the model's MediaType already holds a display text, because the
                // list view converts stored names, so it matches an entry in MediaTypesList.
                SelectedMediaType = AdvertiseModel.MediaType;
            }
        }

        public void FillResourceNameList()
        {
            ResourceManager resourceManager = new ResourceManager();
            // The display text is turned back into the enum name, which is the value
            // SelectResourceName is queried with.
            string type = EnumsHelper.getResourceTypesStringToEnum(SelectedMediaType).ToString();
            ResourceNameList = resourceManager.SelectResourceName(type);
            if (ViewMode == Mode.Add)
            {
                if (ResourceNameList.Count > 0)
                {
                    SelectedResourceName = ResourceNameList.First();
                }
                else
                {
                    SelectedResourceName = default(KeyValuePair<int, string>);
                }
            }
            else
            {
                // Edit mode restores the model's resource. If no entry has that key, for example
                // ResourceId 7 against keys 3 and 5, FirstOrDefault yields the default pair with a
                // null Value and the entry with key 3 is chosen instead. An empty list leaves the
                // default.
                SelectedResourceName = ResourceNameList.FirstOrDefault(v => v.Key == AdvertiseModel.ResourceId);
                if (SelectedResourceName.Value == null)
                {
                    if (ResourceNameList.Count > 0)
                    {
                        SelectedResourceName = ResourceNameList.First();
                    }
                }
            }
        }

        public void FillAdTypeNameList()
        {
            AdTypeManager oAdTypeManager = new AdTypeManager();

            AdTypeNameList = oAdTypeManager.SelectAdTypeName();
            if (ViewMode == Mode.Add)
            {
                if (AdTypeNameList.Count > 0)
                {
                    SelectedAdType = AdTypeNameList.First();
                }

            }
            else
            {
                // If no key matches, the default pair with Key 0 is left selected.
                SelectedAdType = AdTypeNameList.FirstOrDefault(v => v.Key == AdvertiseModel.AdTypeId);
            }
        }

        private bool CanAdvertiseTypeChange()
        {
            // An unchanged ad type needs no campaign check.
            if (CurrentAdType == SelectedAdType.Key)
            {
                return true;
            }

            CampaignManager cManager = new CampaignManager();
            List<CampaignModel> oCampaignList = cManager.SelectAllCampaigns();

            // This is the same banner and stand-by scan as the list view's delete check, keyed on
            // AdvertiseModel.Id; the first campaign found is named in the error.
            foreach (CampaignModel campaign in oCampaignList)
            {
                List<SerializableId> oBanners = SerializationHelper.DeserializeObjectsByXmlSerializer<SerializableId>(campaign.BannerAdId);
                if (oBanners.Find(v => v.SerializableItemId == AdvertiseModel.Id) != null)
                {
                    string message = Properties.Resource.AdvertiseTypeInUseCampaign + "\n - " + campaign.CampaignName;
                    MessageService.ShowError(ViewCore, message);
                    return false;
                }

                List<SerializableId> oStandBys = SerializationHelper.DeserializeObjectsByXmlSerializer<SerializableId>(campaign.StandByAdId);
                if (oStandBys.Find(v => v.SerializableItemId == AdvertiseModel.Id) != null)
                {
                    string message = Properties.Resource.AdvertiseTypeInUseCampaign + "\n - " + campaign.CampaignName;
                    MessageService.ShowError(ViewCore, message);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when the name is free; names are compared trimmed and lower-cased, so "
        /// Promo" and "promo" clash.
        /// </summary>
        public bool CheckForDuplicateAdvertiseName()
        {
            AdvertiseManager oAdvertiseManager = new AdvertiseManager();
            AdvertiseList = oAdvertiseManager.SelectAllAdvertises();
            if (ViewMode == Mode.Edit)
            {
                // Any other advert with the name counts as a duplicate here.
                if (AdvertiseList.Where(x => x.AdvertiseName.ToLower().Trim() == AdvertiseModel.AdvertiseName.ToLower().Trim() && x.Id != AdvertiseModel.Id).Count() > 0)
                {
                    return false;
                }
                return true;
            }
            else
            {
                // When adding, any existing advert with the same name counts as a duplicate.
                if (AdvertiseList.Where(v => v.AdvertiseName.ToLower().Trim() == AdvertiseModel.AdvertiseName.ToLower().Trim()).Count() == 0)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region Overrides

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // ViewCore is cast on every property change, so the view must implement IAdvertiseView
            // before any property is set, including the ones set during Init.
            IAdvertiseView oAdvertiseViewCore=(IAdvertiseView)ViewCore;
            if (e.PropertyName == "SelectedMediaType")
            {
                SelectedResourceName = default(KeyValuePair<int, string>);
                FillResourceNameList();
                // The numeric control is shown for the image, text box and web browser texts and
                // hidden for video; any other text leaves it as it was.
                if (SelectedMediaType == EvdeLor.GUI.Properties.Resource.TextImage
                    || SelectedMediaType == EvdeLor.GUI.Properties.Resource.TextTextBox
                    || SelectedMediaType == EvdeLor.GUI.Properties.Resource.TextWebBrowser)
                {
                    oAdvertiseViewCore.SetVisibilityForNumericUpDown(true);
                }
                else if(SelectedMediaType==EvdeLor.GUI.Properties.Resource.TextVideo)
                {
                    oAdvertiseViewCore.SetVisibilityForNumericUpDown(false);
                }
            }        
        }
        #endregion

    }
}
