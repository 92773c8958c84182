/*
 * Shows the campaign list in a dialog: all campaigns are loaded on a worker thread, and the user
 * can then search, add, edit and delete them. CampaignList is the working list; add, edit and
 * delete change it in place, which does not go through its setter, so each of them pushes the list
 * to the grid through the view's RefreshGrid. Search sends filtered clones to the grid and leaves
 * CampaignList untouched. Add and edit run a CampaignViewModel dialog on a new model or a clone,
 * and the list changes only when that dialog reports a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Waf.Applications;
using System.Windows;
using CommonUtility.Logging;
using EvdeLor.BAL;
using EvdeLor.BAL.Model;
using EvdeLor.DAL;
using System.Waf.Applications.Services;
using System.Waf.Presentation.Services;
using System.Windows.Forms;
using GarbeRel.CommonUtility.Helper;
using EvdeLor.BAL.Managers;
using EvdeLor.GUI.ViewModel.Base;
using EvdeLor.GUI.View.Base;

using GUIResource = EvdeLor.GUI.Properties.Resource;

namespace EvdeLor.GUI.ViewModel.Campaign
{
    public class CampaignListViewModel : Base.ViewModel
    {
        /// <summary>
        /// Used only to record exceptions thrown while the list loads.
        /// </summary>
        private static readonly ILog Log = RestoLogManager.GetLogger<CampaignListViewModel>();

        public bool IsBusy
        {
            get
            {
                return this._isBusy;
            }
            set
            {
                this._isBusy = value;
                base.RaisePropertyChanged("IsBusy");
            }
        }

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

        public CampaignModel SelectedCampaign
        {
            get
            {
                return this._selectedCampaign;
            }
            set
            {
                this._selectedCampaign = value;
                base.RaisePropertyChanged("SelectedCampaign");
            }
        }

        public DelegateCommand LoadNewCampaignCommand
        {
            get
            {
                return this._loadNewCampaignCommand;
            }
            set
            {
                this._loadNewCampaignCommand = value;
                base.RaisePropertyChanged("LoadNewCampaignCommand");
            }
        }

        public DelegateCommand EditCampaignCommand
        {
            get
            {
                return this._editCampaignCommand;
            }
            set
            {
                this._editCampaignCommand = value;
                base.RaisePropertyChanged("EditCampaignCommand");
            }
        }

        public DelegateCommand DeleteCampaignCommand
        {
            get
            {
                return this._deleteCampaignCommand;
            }
            set
            {
                this._deleteCampaignCommand = value;
                base.RaisePropertyChanged("DeleteCampaignCommand");
            }
        }

        /// <summary>
        /// The getter trims, so a null value must not be set; the field starts as "" so that reads
        /// before the first set work.
        /// </summary>
        public string SearchTerms
        {
            get
            {
                return this._searchTerms.Trim();
            }

            set
            {
                _searchTerms = value;
                base.RaisePropertyChanged("SearchTerms");
            }
        }

        public DelegateCommand SearchCommand
        {
            get
            {
                return this._searchCommand;
            }

            set
            {
                _searchCommand = value;
                base.RaisePropertyChanged("SearchCommand");
            }
        }

        private bool _isBusy;

        private List<CampaignModel> _oCampaignList;

        private CampaignModel _selectedCampaign;

        private DelegateCommand _loadNewCampaignCommand;

        private DelegateCommand _editCampaignCommand;

        private DelegateCommand _deleteCampaignCommand;

        private DelegateCommand _searchCommand;

        private string _searchTerms = "";

        public CampaignListViewModel(View.Base.IChildDialogView view)
            : base(view)
        {
            MessageService = new MessageService();
        }

        public void Init()
        {
            IsBusy = true;
            // The delegate is passed as the async state so the callback can call EndInvoke on the
            // same instance.
            delFillCampaignList oFillCampaignList = FillCampaignList;
            // IsBusy is cleared in CallBackCampaignList on the worker thread once FillCampaignList
            // ends, whether it succeeded or threw; a throw is logged there.
            oFillCampaignList.BeginInvoke(CallBackCampaignList, oFillCampaignList);

            // The commands exist while the load may still be running, so CampaignList can be null
            // when they fire; Search and LoadCampaignWindow check for that.
            LoadNewCampaignCommand = new DelegateCommand(LoadNewCampaign);
            EditCampaignCommand = new DelegateCommand(EditCampaign);
            DeleteCampaignCommand = new DelegateCommand(DeleteCampaign);
            SearchCommand = new DelegateCommand(Search);
        }

        private void Search()
        {
            List<CampaignModel> searchResult;

            // Nothing to search until the load has filled the list.
            if (CampaignList == null)
            {
                return;
            }

            // The grid gets clones, so a selection taken from search results is a copy;
            // DeleteCampaign and LoadCampaignWindow look entries up by Id, so such a selection
            // still finds the stored item.
            var copyList = CampaignList.ConvertAll(x => (CampaignModel)x.Clone());

            // SearchTerms is already trimmed, so blank input shows every campaign.
            if (SearchTerms.Trim() == "")
            {
                searchResult = copyList;
            }
            else
            {
                // Matching ignores case; dates match against their default ToString text, so
                // a term only hits if it appears in that culture-formatted form.
                searchResult = copyList.FindAll(v =>
                    v.CampaignName.ToLower().Contains(SearchTerms.ToLower()) ||
                    v.StartDate.ToString().ToLower().Contains(SearchTerms.ToLower()) ||
                    v.EndDate.ToString().ToLower().Contains(SearchTerms.ToLower())).ToList();
            }

            ((View.Campaign.ICampaignListView)ViewCore).RefreshGrid(searchResult);
        }

        /// <summary>
        /// Deletes the selected campaign after the user confirms; the lookup relies on the selected
        /// Id being present in CampaignList.
        /// </summary>
        private void DeleteCampaign()
        {
            CampaignManager oCampaignManager = new CampaignManager();
            View.Campaign.ICampaignListView view = (View.Campaign.ICampaignListView)ViewCore;

            if (SelectedCampaign == null)
            {
                return;
            }

            if (MessageService.ShowYesNoQuestion(ViewCore, GUIResource.DeleteCampaignConfirmation))
            {
                var oCampaignToDelete = CampaignList.Find(v => v.Id == SelectedCampaign.Id);
                // The store delete runs before the list removal, so if it throws, the list and the
                // grid keep the entry.
                oCampaignManager.DeleteCampaign(oCampaignToDelete.Id);
                CampaignList.Remove(oCampaignToDelete);
                view.RefreshGrid(CampaignList);
            }
        }

        private void EditCampaign()
        {
            LoadCampaignWindow(Mode.Edit);
        }

        private void LoadNewCampaign()
        {
            LoadCampaignWindow(Mode.Add);
        }

        /// <summary>
        /// Add starts from an empty model; edit works on a clone, so closing without a save leaves
        /// the list entry unchanged.
        /// </summary>
        private void LoadCampaignWindow(Mode pMode)
        {
            var oCampaignView = new Forms.wCampaign();
            var moCampaign = new CampaignViewModel(oCampaignView);

            moCampaign.ViewMode = pMode;

            if (pMode == Mode.Edit)
            {
                // An edit with no selection returns before the dialog is initialised or shown.
                if (SelectedCampaign == null)
                {
                    return;
                }
                moCampaign.CampaignModel = (CampaignModel)SelectedCampaign.Clone();
                moCampaign.FormTitle = GUIResource.FormEditCampaign;
            }
            else
            {
                moCampaign.CampaignModel = new CampaignModel();
                moCampaign.FormTitle = GUIResource.FormAddCampaign;
            }

            // Init runs before the view gets its DataContext and is shown, so the bindings see the
            // prepared model.
            moCampaign.Init();
            oCampaignView.DataContext = moCampaign;


            moCampaign.OpenView(base.ViewCore);

            // DialogResult is the view model's flag, set by SaveCampaign, not the window's
            // ShowDialog result. The list is updated only once it has loaded.
            if (moCampaign.DialogResult == true && CampaignList != null)
            {
                View.Campaign.ICampaignListView view = (View.Campaign.ICampaignListView)ViewCore;

                if (pMode == Mode.Add)
                {
                    CampaignList.Add(moCampaign.CampaignModel);
                }
                else
                {
                    var oCampaign = CampaignList.Find(v => v.Id == moCampaign.CampaignModel.Id);
                    // Swaps in the saved clone at the original's position; with [A(1), B(2)] and
                    // an edited B with Id 2, IndexOf gives 1 and slot 1 is replaced.
                    CampaignList[CampaignList.IndexOf(oCampaign)] = moCampaign.CampaignModel;
                }
                view.RefreshGrid(CampaignList);
            }
        }

        /// <summary>
        /// Called on the worker thread from Init, so the CampaignList setter raises its change
        /// notification on that thread.
        /// </summary>
        public void FillCampaignList()
        {
            CampaignManager oCampaignManager = new CampaignManager();
            CampaignList = oCampaignManager.SelectAllCampaigns();
        }

        /// <summary>
        /// Matches FillCampaignList so that Init can run it through BeginInvoke.
        /// </summary>
        private delegate void delFillCampaignList();
        /// <summary>
        /// EndInvoke rethrows any exception from FillCampaignList, which is logged here; IsBusy is
        /// cleared afterwards in both cases.
        /// </summary>
        public void CallBackCampaignList(IAsyncResult ar)
        {
            try
            {
                ((delFillCampaignList)ar.AsyncState).EndInvoke(ar);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            IsBusy = false;
            RaisePropertyChanged("IsBusy");
        }

    }
}
