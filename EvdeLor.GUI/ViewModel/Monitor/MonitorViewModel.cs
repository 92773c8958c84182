using System;
using System.Collections.Generic;
using System.Linq;
using System.Waf.Applications;
using System.Waf.Presentation;
using System.Waf.Applications.Services;
using System.Waf.Presentation.Services;
using System.Threading;
using System.Windows;
using EvdeLor.GUI.View;
using EvdeLor.GUI.View.Base;
using EvdeLor.GUI.ViewModel.Base;
using Microsoft.Win32;
using EvdeLor.GUI.View.Monitor;
using System.Data;
using System.Windows.Forms;

using CommonUtility.Logging;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.Properties;


namespace EvdeLor.GUI.ViewModel.Monitor
{
    /// <summary>
    /// View-Model to which the Monitor view is bound
    /// </summary>
    /// <purpose>Device List</purpose>
    public class MonitorViewModel : Base.ViewModel, IDisposable
    {
        #region Properties

        private static readonly ILog Log = RestoLogManager.GetLogger<MonitorViewModel>();

        bool _isBusy = false;

        /// <summary>
        /// To get value & set value for isBusy
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }


        /// <summary>
        /// For device list
        /// </summary>
        private List<MonitorDevice> _oDeviceList;

        /// <summary>
        /// To get value & set value for DeviceList
        /// </summary>
        public List<MonitorDevice> DeviceList
        {
            get { return _oDeviceList; }
            set
            {
                _oDeviceList = value;
                RaisePropertyChanged("DeviceList");
            }
        }


        /// <summary>
        /// For selected device in Device List
        /// </summary>
        private MonitorDevice _selectedDevice;

        /// <summary>
        /// To get value & set value for selected device from device list
        /// </summary>
        public MonitorDevice SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                _selectedDevice = value;
                RaisePropertyChanged("SelectedDevice");
            }
        }


        /// <summary>
        /// Used to handle synchronize operation from UI
        /// </summary>
        public DelegateCommand SynchronizeCommand { get; set; }


        /// <summary>
        /// Used to handle refresh operation from UI
        /// </summary>
        public DelegateCommand RefreshCommand { get; set; }


        /// <summary>
        /// For store search terms from Search box
        /// </summary>
        private string _searchTerms = "";

        /// <summary>
        /// To get value & set value from search box
        /// </summary>
        public string SearchTerms
        {
            // The stored value is kept untrimmed, but every read returns it trimmed, so callers
            // always see input without leading or trailing spaces.
            get { return _searchTerms.Trim(); }
            set
            {
                _searchTerms = value;
                RaisePropertyChanged("SearchTerms");
            }
        }


        /// <summary>
        /// Used to handle Search operation from UI
        /// </summary>
        private DelegateCommand _searchCommand;

        /// <summary>
        /// To get value & set SearchCommand
        /// </summary>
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

        #region Constructor Summary
        /// <summary>
        /// Initializes a new instance of the MonitorViewModel class.
        /// </summary>
        /// <purpose>Create ViewModel.</purpose>
        /// <ParameterIN>Initialize view-model's reference with Monitor view both in base and derived class</ParameterIN>
        public MonitorViewModel(IChildDialogView view)
            : base(view)
        {
            MessageService = new MessageService();
        }

        #endregion

        #region Method Summary
        /// <summary>
        /// For intitialize Monitor
        /// </summary>
        /// <purpose>For initialize Monitor</purpose>
        public void Init()
        {
            IsBusy = true;
            delFillDeviceList objFillDeviceList = new delFillDeviceList(FillDeviceList);
            // FillDeviceList runs on a thread-pool thread through the delegate's BeginInvoke, so
            // the device query and the first status check do not block the UI. CallBackDeviceList
            // runs when it finishes, and it runs even if FillDeviceList throws.
            objFillDeviceList.BeginInvoke(new AsyncCallback(CallBackDeviceList), objFillDeviceList);

            SynchronizeCommand = new DelegateCommand(MarkAsSyncRequired);
            RefreshCommand = new DelegateCommand(UpdateDeviceOnlineStatus);

            SearchCommand = new DelegateCommand(Search);
        }

        /// <summary>
        /// For mark as sync required
        /// </summary>
        /// <purpose>Mark as sync required</purpose>
        private void MarkAsSyncRequired()
        {
            // Nothing to mark until the load has filled the list.
            if (DeviceList == null) return;
            // The selected devices are read from DeviceList; Search hands the grid the same
            // objects, so ticks made on a filtered grid are seen here.
            List<MonitorDevice> oSelectedDeviceList = DeviceList.Where(v => v.IsSelected).ToList();

            // Where returns an empty list, never null. Only the Count check decides whether the
            // error message is shown.
            if (oSelectedDeviceList == null || oSelectedDeviceList.Count == 0)
            {
                MessageService.ShowError(ViewCore, Properties.Resource.SelectDevice);
                return;
            }

            var oDeviceManager = new DeviceManager();
            foreach (var device in oSelectedDeviceList)
            {
                // Devices with no MAC address are skipped without any message, and the rest of the
                // selection is still flagged.
                if(device.MacAddress!=null)
                    oDeviceManager.UpdateIsSyncRequiredFlagByMACAddress(device.MacAddress, true);
            }
        }

        /// <summary>
        /// For fill device List
        /// </summary>
        /// <purpose>For fill device List</purpose>
        public void FillDeviceList()
        {
            DeviceManager oDeviceManager = new DeviceManager();

            DeviceList = oDeviceManager.SelectAllFrontDevices();

           

            // The timer is created only after DeviceList is assigned, because every tick walks
            // DeviceList and would throw if the list were still null.
            oTimer = new System.Timers.Timer();
            oTimer.Elapsed += new System.Timers.ElapsedEventHandler(oTimer_Elapsed);
            oTimer.Interval = 5000;
            // This first status pass runs before the timer is enabled, so the grid shows online
            // flags straight away instead of waiting five seconds.
            UpdateDeviceOnlineStatus();
            // A view closed while the list loaded has already been disposed; its timer stays off.
            if (mbDisposed) return;
            oTimer.Enabled = true;
            oTimer.Start();

        }

        System.Timers.Timer oTimer;
        bool mbDisposed;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread. The timer is stopped while
        /// the check runs so that a slow pass, longer than the 5000 ms interval, cannot overlap the
        /// next tick.
        /// </summary>
        void oTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            oTimer.Stop();
            UpdateDeviceOnlineStatus();
            oTimer.Start();
        }


        /// <summary>
        /// For update device online status
        /// </summary>
        /// <purpose>For update device online status</purpose>
        public void UpdateDeviceOnlineStatus()
        {
            // Nothing to check until the load has filled the list.
            if (DeviceList == null) return;

            // This is called both from the timer thread and, through RefreshCommand, from the UI.
            // RefreshGrid is therefore reached from either thread.
            DeviceManager oDeviceManager = new DeviceManager();
            foreach (var oDevice in DeviceList)
            {
                // Each device is queried one at a time by Id, so one pass takes as long as all the
                // lookups added together.
                oDevice.IsOnline = oDeviceManager.GetAliveStatusOfDevices(oDevice.Id);
            }
            ((IMonitorView)ViewCore).RefreshGrid();
        }

        /// <summary>
        /// For call back device List
        /// </summary>
        /// <purpose>For call back device List</purpose>
        public void CallBackDeviceList(IAsyncResult ar)
        {
            // This runs on the worker thread once FillDeviceList returns, so a throw is logged
            // here. The setter already raises IsBusy, so the raise below sends it a second time.
            try
            {
                ((delFillDeviceList)ar.AsyncState).EndInvoke(ar);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            IsBusy = false;
            RaisePropertyChanged("IsBusy");
        }

        /// <summary>
        /// To search through device list
        /// </summary>
        /// <purpose>To search through device list</purpose>
        private void Search()
        {
            List<MonitorDevice> oItemList;
            // Nothing to search until the load has filled the list.
            if (DeviceList == null) return;
            // The grid receives the objects of DeviceList, not clones, so ticks made on a filtered
            // view and the timer's online flags reach the list that Sync and RefreshGrid read.
            List<MonitorDevice> oDeviceListCopy = DeviceList.ToList();

            // SearchTerms is already trimmed by its getter, so input made only of spaces shows the
            // full list.
            if (SearchTerms.Trim() == "")
            {
                oItemList = oDeviceListCopy;
            }
            else
            {
                // The match is a case-insensitive substring test on DeviceName. For example, "bar"
                // matches "Front Bar 2". A device whose DeviceName is null would throw here.
                oItemList = oDeviceListCopy.FindAll(v => v.DeviceName.ToLower().Contains(SearchTerms.ToLower()));
            }
            ((IMonitorView)ViewCore).RefreshGrid(oItemList);
        }


        /// <summary>
        /// Release resources
        /// </summary>
        /// <purpose>Release resource</purpose>
        public void Dispose()
        {
            // oTimer stays null until FillDeviceList runs, so Dispose may be called before the
            // background load has created it; the flag keeps that load from starting it.
            mbDisposed = true;
            if (oTimer != null)
            {
                oTimer.Stop();
                oTimer.Dispose();
            }
        }
        #endregion
        #region Delegate Summary

        private delegate void delFillDeviceList();
        #endregion

    }
}
