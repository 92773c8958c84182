/*
 * Lists devices in a grid dialog and lets the user add, edit, delete and search them. Init starts
 * loading all devices through DeviceManager on a worker thread, keeping IsBusy set until
 * CallBackDeviceList runs, and creates the four commands. DeviceList stays null until that load
 * finishes, so Search and the add/edit write-back skip their work while it is null. Add and edit
 * open a DeviceViewModel dialog on a clone and write the result back into DeviceList. Delete asks
 * for confirmation, then checks every campaign for a reference to the device. Each change ends by
 * handing a list to the view's RefreshGrid.
 */
namespace EvdeLor.GUI.ViewModel.Device
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Waf.Applications;
    using System.Waf.Presentation;

    using CommonUtility.Logging;
    using EvdeLor.BAL.Managers;
    using EvdeLor.BAL.Model;
    using EvdeLor.GUI.View.Base;
    using EvdeLor.GUI.Forms;
    using EvdeLor.GUI.View.Device;
    using EvdeLor.GUI.ViewModel.Base;
    using GarbeRel.CommonUtility.Helper;

    public class DeviceListViewModel : ViewModel
    {
        private static readonly ILog Log = RestoLogManager.GetLogger<DeviceListViewModel>();
        /// <summary>
        /// Signature of FillDeviceList, so it can be started with BeginInvoke and ended with
        /// EndInvoke in the callback.
        /// </summary>
        private delegate void delFillDeviceList();
        private bool _isBusy;
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }
        private List<DeviceModel> _oDeviceList;
        public List<DeviceModel> DeviceList
        {
            get
            {
                return _oDeviceList;
            }
            set
            {
                _oDeviceList = value;
                RaisePropertyChanged("DeviceList");
            }
        }
        private DeviceModel _selectedDevice;
        public DeviceModel SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }
            set
            {
                _selectedDevice = value;
                RaisePropertyChanged("SelectedDevice");
            }
        }
        private DelegateCommand _loadNewDeviceCommand;
        public DelegateCommand LoadNewDeviceCommand
        {
            get
            {
                return _loadNewDeviceCommand;
            }
            set
            {
                _loadNewDeviceCommand = value;
                RaisePropertyChanged("LoadNewDeviceCommand");
            }
        }
        private DelegateCommand _editDeviceCommand;
        public DelegateCommand EditDeviceCommand
        {
            get
            {
                return _editDeviceCommand;
            }
            set
            {
                _editDeviceCommand = value;
                RaisePropertyChanged("EditDeviceCommand");
            }
        }
        private DelegateCommand _deleteDeviceCommand;
        public DelegateCommand DeleteDeviceCommand
        {
            get
            {
                return _deleteDeviceCommand;
            }
            set
            {
                _deleteDeviceCommand = value;
                RaisePropertyChanged("DeleteDeviceCommand");
            }
        }
        /// <summary>
        /// Starts as an empty string so the trimming getter has a value before the view binds
        /// anything.
        /// </summary>
        private string _searchTerms = "";
        public string SearchTerms
        {
            get
            {
                // Reads are trimmed, so "  lobby " searches for "lobby".
                return _searchTerms.Trim();
            }
            set
            {
                _searchTerms = value;
                RaisePropertyChanged("SearchTerms");
            }
        }
        private DelegateCommand _searchCommand;
        public DelegateCommand SearchCommand
        {
            get
            {
                return _searchCommand;
            }
            set
            {
                _searchCommand = value;
                RaisePropertyChanged("SearchCommand");
            }
        }
        public DeviceListViewModel(IChildDialogView view)
            : base(view)
        {
            this.MessageService = new System.Waf.Presentation.Services.MessageService();
        }
        
        /// <summary>
        /// The load and the command creation are independent: commands exist as soon as Init
        /// returns, even while the load is still running and DeviceList is null.
        /// </summary>
        public void Init()
        {
            IsBusy = true;
            delFillDeviceList oFillDeviceList = new delFillDeviceList(FillDeviceList);
            // Runs FillDeviceList on a thread-pool thread; the delegate itself is passed as the
            // async state so the callback can call EndInvoke on it.
            oFillDeviceList.BeginInvoke(new AsyncCallback(CallBackDeviceList), oFillDeviceList);

            LoadNewDeviceCommand = new DelegateCommand(LoadNewDevice);
            EditDeviceCommand = new DelegateCommand(EditDevice);
            DeleteDeviceCommand = new DelegateCommand(DeleteDevice);
            SearchCommand = new DelegateCommand(Search);
        }
        void Search()
        {
            // Nothing to search until the load has filled the list.
            if (DeviceList == null)
            {
                return;
            }
            // Filters clones of the loaded entries, so DeviceList itself stays as loaded and only
            // the grid shows the subset.
            List<DeviceModel> oList = (DeviceList.ConvertAll(x => (DeviceModel)x.Clone()));
            List<DeviceModel> oResult;
            if (SearchTerms.Trim() == "")
            {
                oResult = oList;
            }
            else
            {
                // A device matches if its name, table number or resolution contains the terms,
                // with name and resolution compared case-insensitively; for example "1920" matches
                // a device whose resolution is "1920x1080" even if its name and table number do
                // not contain it.
                oResult = oList.FindAll(v =>
                    {

                    if (!v.DeviceName.ToLower().Contains(SearchTerms.ToLower()))
                    {
                        if (!v.TableNumber.ToString().Contains(SearchTerms.ToLower()))
                        {
                            return v.Resolution.ToLower().Contains(SearchTerms.ToLower());
                        }
                    }
                    return true; }).ToList();
            }

            ((IDeviceListView)this.ViewCore).RefreshGrid(oResult);
        }
        void DeleteDevice()
        {
            DeviceManager oManager = new DeviceManager();
            IDeviceListView oView = (IDeviceListView)this.ViewCore;
            // Delete with nothing selected does nothing and asks nothing.
            if (SelectedDevice == null)
            {
                return;
            }
            if (this.MessageService.ShowYesNoQuestion(this.ViewCore, GUI.Properties.Resource.DeleteDeviceConfirmation))
            {
                if (CanDeviceDeleted())
                {
                    // Looks up the list entry by Id rather than using SelectedDevice directly, so
                    // the object removed is the one held in DeviceList.
                    DeviceModel oDevice = DeviceList.Find(v => v.Id == SelectedDevice.Id);
                    // The database delete comes before the list removal and grid refresh, so the
                    // grid only drops the device after DeviceManager has returned.
                    oManager.DeleteDevice(oDevice.Id);
                    DeviceList.Remove(oDevice);
                    oView.RefreshGrid(DeviceList);
                }
            }
        }
        void EditDevice()
        {
            LoadDeviceWindow(ViewModel.Mode.Edit);
        }

        void LoadNewDevice()
        {
            LoadDeviceWindow(ViewModel.Mode.Add);
        }
        /// <summary>
        /// Shared by add and edit: pMode picks the starting model and the title, and on return
        /// decides whether the result is appended or replaces an existing entry.
        /// </summary>
        void LoadDeviceWindow(ViewModel.Mode pMode)
        {
            var oView = new wDevice();
            var moDevice = new DeviceViewModel(oView);
            moDevice.ViewMode = pMode;
            DeviceModel oDeviceModel;
            if (pMode == ViewModel.Mode.Edit)
            {
                if (SelectedDevice == null)
                {
                    // Edit with nothing selected opens no dialog.
                    return;
                }
                oDeviceModel = SelectedDevice;
                moDevice.FormTitle = GUI.Properties.Resource.FormEditDevice;
            }
            else
            {
                oDeviceModel = new DeviceModel();
                moDevice.FormTitle = GUI.Properties.Resource.FormAddDevice;
            }
            // The dialog works on a clone, so changes made in it and then cancelled never reach
            // the object in DeviceList.
            moDevice.DeviceModel = (DeviceModel)oDeviceModel.Clone();
            // ViewMode and DeviceModel are set before Init, which reads both in edit mode.
            moDevice.Init();

            oView.DataContext = moDevice;
            moDevice.OpenView(this.ViewCore);
            // Only a confirmed dialog updates the list, and only once the list has loaded; a new
            // device is appended, and an edited one replaces the entry with the same Id.
            if (moDevice.DialogResult == false || DeviceList == null)
            {
                return;
            }
            IDeviceListView oListView = (IDeviceListView)this.ViewCore;
            if (pMode == ViewModel.Mode.Add)
            {
                DeviceList.Add(moDevice.DeviceModel);
            }
            else
            {
                // Found by Id because the clone is a different object from the list entry; that
                // entry's position is then overwritten with the dialog's model.
                DeviceModel oItem = DeviceList.Find(v => v.Id == moDevice.DeviceModel.Id);
                DeviceList[DeviceList.IndexOf(oItem)] = moDevice.DeviceModel;
            }
            oListView.RefreshGrid(DeviceList);
        }
        /// <summary>
        /// Runs on the worker thread started by Init, so DeviceList is assigned and its change
        /// raised from that thread.
        /// </summary>
        public void FillDeviceList()
        {
            DeviceManager oDeviceManager = new DeviceManager();
            DeviceList = oDeviceManager.SelectAllDevices();

        }
        /// <summary>
        /// Runs on the worker thread that filled the list, not on the UI thread. A failed load is
        /// logged here, since nothing would catch it on this thread.
        /// </summary>
        public void CallBackDeviceList(IAsyncResult ar)
        {
            try
            {
                ((delFillDeviceList)ar.AsyncState).EndInvoke(ar);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            // IsBusy is cleared whether or not the load failed.
            IsBusy = false;
            RaisePropertyChanged("IsBusy");
        }
        /// <summary>
        /// Returns false for the first campaign found that lists the selected device, after showing
        /// an error naming that campaign; true means no campaign refers to it. Each campaign's
        /// DeviceId holds an XML-serialized list of SerializableId entries, which is deserialized
        /// here and searched by SerializableItemId.
        /// </summary>
        bool CanDeviceDeleted()
        {
            CampaignManager oManager = new CampaignManager();
            List<CampaignModel> oList = oManager.SelectAllCampaigns();
            foreach (CampaignModel oCampaign in oList)
            {
                List<SerializableId> oDeviceList = SerializationHelper.DeserializeObjectsByXmlSerializer<SerializableId>(oCampaign.DeviceId);
                if (oDeviceList.Find(v => v.SerializableItemId == SelectedDevice.Id) != null)
                {
                    string sMessage = GUI.Properties.Resource.DeviceInUseCampaign + "\n - " + oCampaign.CampaignName;
                    this.MessageService.ShowError(this.ViewCore, sMessage);
                    return false;
                }
            }
            return true;
        }

    }
}
