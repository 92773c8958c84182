/*
 * Drives the advert list screen: it loads every advert on a background thread, swaps each stored
 * media type name for its display text, and exposes the list, selection, search text and commands
 * to the view. Init must be called first, because it starts the load and creates the commands.
 * Search, delete and add/edit all work on AdvertiseList and push results to the view through
 * IAdvertiseListView.RefreshGrid. Add and edit open a child dialog backed by AdvertiseViewModel,
 * hand it a clone of the model, and merge the saved result back by Id. Delete first checks every
 * campaign's banner and stand-by lists, so an advert that a campaign uses is not removed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Waf.Applications;
using System.Waf.Presentation.Services;
using CommonUtility.Logging;
using GarbeRel.CommonUtility.Helper;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.Properties;
using EvdeLor.GUI.Utils;
using EvdeLor.GUI.View.Advertise;
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.ViewModel.Advertise
{
    public class AdvertiseListViewModel : Base.ViewModel
    {
        #region Variables

        private static readonly ILog Log = RestoLogManager.GetLogger<AdvertiseListViewModel>();
        private bool _isBusy = false;
        /// <summary>
        /// Null until the background load finishes; after that, MediaType on each item holds a
        /// display text, not an enum name.
        /// </summary>
        private List<AdvertiseModel> _oAdvertiseList = null;
        private AdvertiseModel _selectedAdvertise = null;

        private DelegateCommand _loadNewAdvertiseCommand = null;
        private DelegateCommand _editAdvertiseCommand = null;
        private DelegateCommand _deleteAdvertiseCommand = null;
        #endregion

        #region Properties

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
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

        public AdvertiseModel SelectedAdvertise
        {
            get { return _selectedAdvertise; }
            set
            {
                _selectedAdvertise = value;
                RaisePropertyChanged("SelectedAdvertise");
            }
        }

        public DelegateCommand LoadNewAdvertiseCommand
        {
            get { return _loadNewAdvertiseCommand; }
            set
            {
                _loadNewAdvertiseCommand = value;
                RaisePropertyChanged("LoadNewAdvertiseCommand");
            }
        }

        public DelegateCommand EditAdvertiseCommand
        {
            get { return _editAdvertiseCommand; }
            set
            {
                _editAdvertiseCommand = value;
                RaisePropertyChanged("EditAdvertiseCommand");
            }
        }

        public DelegateCommand DeleteAdvertiseCommand
        {
            get { return _deleteAdvertiseCommand; }
            set
            {
                _deleteAdvertiseCommand = value;
                RaisePropertyChanged("DeleteAdvertiseCommand");
            }
        }

        /// <summary>
        /// The getter trims, so search text with outer spaces matches as if the spaces were absent.
        /// </summary>
        string _searchTerms = "";
        public string SearchTerms
        {
            get { return _searchTerms.Trim(); }
            set
            {
                _searchTerms = value;
                RaisePropertyChanged("SearchTerms");
            }
        }

        private DelegateCommand _searchCommand = null;
        public DelegateCommand SearchCommand
        {
            get { return _searchCommand; }
            set
            {
                _searchCommand = value;
                RaisePropertyChanged("SearchCommand");
            }
        }
        #endregion


        #region Constructors

        public AdvertiseListViewModel(IChildDialogView view)
            : base(view)
        {
            // The message service shows the delete confirmation and the in-use errors.
            MessageService = new MessageService();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load advertises and create commands
        /// </summary>
        public void Init()
        {
            IsBusy = true;
            // FillAdvertiseList runs on a thread-pool thread through the delegate's BeginInvoke;
            // the delegate is passed as the state so the callback can call EndInvoke on it.
            delFillAdvertiseList oFillAdvertiseList = FillAdvertiseList;
            // The callback ends the call, logs an exception thrown while loading, and clears IsBusy.
            oFillAdvertiseList.BeginInvoke(CallBackAdvertiseList, oFillAdvertiseList);

            // The commands are created after the load has started, so they can run while
            // AdvertiseList is still null.
            LoadNewAdvertiseCommand = new DelegateCommand(LoadNewAdvertise);
            EditAdvertiseCommand = new DelegateCommand(EditAdvertise);
            DeleteAdvertiseCommand = new DelegateCommand(DeleteAdvertise);
            SearchCommand = new DelegateCommand(Search);
        }

        private void Search()
        {
            // Nothing to search until the load has filled the list.
            if (AdvertiseList == null) return;
            // The grid receives the Clone results rather than the items held in AdvertiseList.
            var oAdvertiseList = AdvertiseList.ConvertAll(x => (AdvertiseModel)x.Clone());
            List<AdvertiseModel> oSearchedAdvertiseList;
            if (SearchTerms.Trim() != "")
            {
                // This is a case-insensitive substring match on the name or the media display
                // text; for example, the terms "  SALE " become "sale" and match an advert named
                // "Summer Sale".
                oSearchedAdvertiseList = oAdvertiseList.FindAll(v => v.AdvertiseName.ToLower().Contains(SearchTerms.Trim().ToLower()) || v.MediaType.ToLower().Contains(SearchTerms.Trim().ToLower())).ToList();
            }
            else
            {
                // Blank terms show every advert.
                oSearchedAdvertiseList = oAdvertiseList;
            }
            ((IAdvertiseListView)ViewCore).RefreshGrid(oSearchedAdvertiseList);
        }

        private void DeleteAdvertise()
        {
            // The steps run in order: selection, confirmation, campaign check, store delete, then
            // in-memory removal and grid refresh. If any step refuses, the store and the list are
            // both left untouched.
            AdvertiseManager oAdvertiseManager = new AdvertiseManager();
            IAdvertiseListView oAdvertiseViewCore = (IAdvertiseListView)ViewCore;

            // Delete without a selection does nothing and asks nothing.
            if (SelectedAdvertise == null) return;
            if (MessageService.ShowYesNoQuestion(ViewCore, Properties.Resource.DeleteAdvertiseConfirmation))
            {
                if (CanAdvertiseDeleted())
                {
                    // The advert is looked up by Id because the selection may be a clone shown by
                    // Search rather than the instance held in AdvertiseList.
                    AdvertiseModel oAdvertiseToDelete = AdvertiseList.Find(v => v.Id == SelectedAdvertise.Id);
                    oAdvertiseManager.DeleteAdvertise(oAdvertiseToDelete.Id);
                    AdvertiseList.Remove(oAdvertiseToDelete);
                    oAdvertiseViewCore.RefreshGrid(AdvertiseList);
                }
            }
        }

        private bool CanAdvertiseDeleted()
        {
            // Each campaign keeps its banner and stand-by advert ids as XML-serialized
            // SerializableId lists. The method returns false at the first campaign whose lists
            // contain the selected Id, after an error that names that campaign. With no campaigns
            // it returns true.
            CampaignManager cManager = new CampaignManager();
            List<CampaignModel> oCampaignList = cManager.SelectAllCampaigns();

            foreach (CampaignModel campaign in oCampaignList)
            {
                List<SerializableId> oBanners = SerializationHelper.DeserializeObjectsByXmlSerializer<SerializableId>(campaign.BannerAdId);
                if (oBanners.Find(v => v.SerializableItemId == SelectedAdvertise.Id) != null)
                {
                    string message = Properties.Resource.AdveriseInUseCampaign + "\n - " + campaign.CampaignName;
                    MessageService.ShowError(ViewCore, message);
                    return false;
                }

                List<SerializableId> oStandBys = SerializationHelper.DeserializeObjectsByXmlSerializer<SerializableId>(campaign.StandByAdId);
                if (oStandBys.Find(v => v.SerializableItemId == SelectedAdvertise.Id) != null)
                {
                    string message = Properties.Resource.AdveriseInUseCampaign + "\n - " + campaign.CampaignName;
                    MessageService.ShowError(ViewCore, message);
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Edit selected advertise
        /// </summary>
        public void EditAdvertise()
        {
            // Nothing happens without a selection, because LoadAdvertiseWindow returns before
            // opening the dialog.
            LoadAdvertiseWindow(Mode.Edit);
        }


        /// <summary>
        /// Loading Add advertise form
        /// </summary>
        private void LoadNewAdvertise()
        {
            // IsBusy stays true for the whole LoadAdvertiseWindow call.
            IsBusy = true;

            LoadAdvertiseWindow(Mode.Add);

            IsBusy = false;
        }

        /// <summary>
        /// Loading advertise form
        /// </summary>
        /// <param name="pMode"></param>
        private void LoadAdvertiseWindow(Mode pMode)
        {
            // A new dialog view and view model are created for each add or edit.
            IChildDialogView oAdvertiseView = new Forms.wAdvertise();
            AdvertiseViewModel moAdvertise = new AdvertiseViewModel(oAdvertiseView);
            // ViewMode must be set before Init, because the fill methods read it to decide between
            // picking the first entry and restoring the model's values.
            moAdvertise.ViewMode = pMode;
            AdvertiseModel oAdvertiseModel;
            if (pMode == Mode.Edit)
            {
                if (SelectedAdvertise == null) return;
                oAdvertiseModel = SelectedAdvertise;
                // The ad type is recorded before editing so that the dialog's
                // CanAdvertiseTypeChange can tell whether the user changed it.
                moAdvertise.CurrentAdType = (int)oAdvertiseModel.AdTypeId;
                moAdvertise.FormTitle = EvdeLor.GUI.Properties.Resource.FormEditAdvertise;
            }
            else
            {
                oAdvertiseModel = new AdvertiseModel();
                moAdvertise.FormTitle = Properties.Resource.FormAddAdvertise;
            }

            oAdvertiseView.DataContext = moAdvertise;
            // AdvertiseModel is assigned before Init, because Init sets SelectedMediaType and its
            // change handler reads AdvertiseModel.ResourceId in edit mode. The dialog works on the
            // Clone result, so the list entry is replaced only when the dialog reports a save.
            moAdvertise.AdvertiseModel = (AdvertiseModel)oAdvertiseModel.Clone();
            moAdvertise.Init();
            moAdvertise.OpenView(ViewCore);

            // The list is updated only once it has loaded.
            if (moAdvertise.DialogResult && AdvertiseList != null)
            {
                IAdvertiseListView iAdvertiseListView = (IAdvertiseListView)ViewCore;

                #region Media type update

                // On save the dialog stores the enum name, for example "VIDEO", in MediaType. Here
                // it is turned back into the display text, so the grid and Search see the same
                // form as the items from FillAdvertiseList.
                if (moAdvertise.AdvertiseModel.MediaType == EnumsHelper.ResourceTypesEnum.IMAGE.ToString())
                {
                    moAdvertise.AdvertiseModel.MediaType = Properties.Resource.TextImage;
                }
                else if (moAdvertise.AdvertiseModel.MediaType == EnumsHelper.ResourceTypesEnum.VIDEO.ToString())
                {
                    moAdvertise.AdvertiseModel.MediaType = Properties.Resource.TextVideo;
                }
                else if (moAdvertise.AdvertiseModel.MediaType == EnumsHelper.ResourceTypesEnum.TEXTBOX.ToString())
                {
                    moAdvertise.AdvertiseModel.MediaType = Properties.Resource.TextTextBox;
                }
                else if (moAdvertise.AdvertiseModel.MediaType == EnumsHelper.ResourceTypesEnum.WEB_BROWSER.ToString())
                {
                    moAdvertise.AdvertiseModel.MediaType = Properties.Resource.TextWebBrowser;
                }

                #endregion

                // New ADd
                if (pMode == Mode.Add)
                {
                    // SaveNewAdvertise has already set the Id returned by the insert, so later
                    // edits and deletes can find this entry by Id.
                    AdvertiseList.Add(moAdvertise.AdvertiseModel);
                }
                else // Edit
                {
                    // The edited entry must still be in AdvertiseList under its Id; the saved
                    // model replaces it at the same index, which keeps the grid order.
                    AdvertiseModel oldAdvertise = AdvertiseList.Find(v => v.Id == moAdvertise.AdvertiseModel.Id);
                    AdvertiseList[AdvertiseList.IndexOf(oldAdvertise)] = moAdvertise.AdvertiseModel;
                }

                iAdvertiseListView.RefreshGrid(AdvertiseList);
            }
        }

        /// <summary>
        /// Display all advertises
        /// </summary>
        public void FillAdvertiseList()
        {
            // This runs on the background thread started by Init.
            AdvertiseManager oAdvertiseManager = new AdvertiseManager();
            // The list is published only once every media type holds its display text.
            List<AdvertiseModel> oAdvertiseList = oAdvertiseManager.SelectAllAdvertises();
            foreach (AdvertiseModel item in oAdvertiseList)
            {

                // Values that match no enum member's name are kept as stored.
                if (item.MediaType == EnumsHelper.ResourceTypesEnum.IMAGE.ToString())
                {
                    item.MediaType = Properties.Resource.TextImage;
                }
                if (item.MediaType == EnumsHelper.ResourceTypesEnum.VIDEO.ToString())
                {
                    item.MediaType = Properties.Resource.TextVideo;
                }

                if (item.MediaType == EnumsHelper.ResourceTypesEnum.TEXTBOX.ToString())
                {
                    item.MediaType = Properties.Resource.TextTextBox;
                }

                if (item.MediaType == EnumsHelper.ResourceTypesEnum.WEB_BROWSER.ToString())
                {
                    item.MediaType = Properties.Resource.TextWebBrowser;
                }
            }
            // The list is assigned only after every item is converted, and the setter raises
            // PropertyChanged on this background thread.
            AdvertiseList = oAdvertiseList;
        }

        /// <summary>
        /// Its signature matches FillAdvertiseList, so the method can be run with BeginInvoke and
        /// ended with EndInvoke.
        /// </summary>
        private delegate void delFillAdvertiseList();

        /// <summary>
        /// Call back Is Busy status
        /// </summary>
        /// <param name="ar"></param>
        public void CallBackAdvertiseList(System.IAsyncResult ar)
        {
            // EndInvoke rethrows any exception from FillAdvertiseList; the exception is logged and
            // AdvertiseList keeps its previous value, which is null on a first load.
            try
            {
                ((delFillAdvertiseList)ar.AsyncState).EndInvoke(ar);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
            // IsBusy is cleared on both success and failure.
            IsBusy = false;
            RaisePropertyChanged("IsBusy");
        }
        #endregion


    }
}
