/*
 * Drives the main menu window. Init creates one command per menu action, and most of them open a
 * child dialog the same way. Each builds the window and its view model, calls Init, sets the view
 * model as DataContext and calls OpenView with this window as owner. IsBusy is raised before
 * building a dialog and lowered before it opens; as an auto-property it sends no change
 * notification. LogOut closes this window and opens the login window, and ForceSync flags devices
 * for sync through DeviceManager.
 */
using System;
using EvdeLor.GUI.View.Base;
using System.Windows;
using EvdeLor.GUI.Forms;
using System.Windows.Controls;
using System.ComponentModel;
using System.Waf.Applications;
using System.Waf.Presentation;
using Microsoft.Win32;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Managers;

using System.Xml.Serialization;
using System.Threading;
using EvdeLor.GUI.ViewModel.Base;


namespace EvdeLor.GUI.ViewModel.Host
{
    public class HomeViewModel : Base.ViewModel, INotifyPropertyChanged
    {
        #region Other Properties

        public DelegateCommand LoadUserListCommand { get; set; }
        public object CurrentViewModel { get; set; }

        public bool IsBusy { get; set; }
        public DelegateCommand LoadDeviceListCommand { get; set; }
        public DelegateCommand LoadAppSettingsCommand { get; set; }
        public DelegateCommand LoadResourceListCommand { get; set; }
        public DelegateCommand LoadAdvertiseListCommand { get; set; }
        public DelegateCommand LoadCampaignListCommand { get; set; }
        public DelegateCommand LoadThemeListCommand { get; set; }
        public DelegateCommand ForceSyncCommand { get; set; }
        public DelegateCommand LoadMonitorScreenCommand { get; set; }
        public DelegateCommand LogOutCommand { get; set; }
        public string WelcomeText { get; set; }
        public String CurrentLanguage { get; set; }
        #endregion
        public string CurrentUser { get; set; }
        public HomeViewModel(IChildDialogView view)
            : base(view)
        {
           
        }

        /// <summary>
        /// Each command property stays null until Init assigns it, and the properties raise no
        /// change notification when assigned.
        /// </summary>
        public void Init()
        {
            IsBusy = true;

            LoadUserListCommand = new DelegateCommand(LoadUserList);
            LoadDeviceListCommand = new DelegateCommand(LoadDeviceList);
            LoadAppSettingsCommand = new DelegateCommand(LoadAppSettings);
            LoadResourceListCommand = new DelegateCommand(LoadResourceList);
            LoadAdvertiseListCommand = new DelegateCommand(LoadAdvertiseList);
            LoadCampaignListCommand = new DelegateCommand(LoadCampaignList);
            LoadThemeListCommand = new DelegateCommand(LoadThemeList);
            ForceSyncCommand = new DelegateCommand(ForceSync);
            LoadMonitorScreenCommand = new DelegateCommand(LoadMonitorScreen);
            LogOutCommand = new DelegateCommand(LogOut);

            IsBusy = false;
        }
        private void LoadThemeList()
        {
            IsBusy = true;
            var oView = new wThemeList();
            var oViewModel = new Theme.ThemeListViewModel(oView);
            oViewModel.Init();
            oView.DataContext = oViewModel;
            // IsBusy is lowered before OpenView, so it covers only building the dialog, not the
            // time it is open.
            IsBusy = false;
            oViewModel.OpenView(this.ViewCore);
        }
        private void LoadMonitorScreen()
        {
            IsBusy = true;
            var oView = new wFrontMonitor();
            var oViewModel = new Monitor.MonitorViewModel(oView);
            oViewModel.Init();
            oView.DataContext = oViewModel;
            IsBusy = false;
            oViewModel.OpenView(this.ViewCore);
            // The dialog has closed: stop the monitor's status timer.
            oViewModel.Dispose();
        }
        private void LoadCampaignList()
        {
            IsBusy = true;
            var oView = new wCampaignList();
            var oViewModel = new Campaign.CampaignListViewModel(oView);
            oViewModel.Init();
            oView.DataContext = oViewModel;
            IsBusy = false;
            oViewModel.OpenView(this.ViewCore);
        }
        private void LoadAdvertiseList()
        {
            IsBusy = true;
            var oView = new wAdvertiseList();
            var oViewModel = new Advertise.AdvertiseListViewModel(oView);
            oViewModel.Init();
            oView.DataContext = oViewModel;
            IsBusy = false;
            oViewModel.OpenView(this.ViewCore);
        }
        private void LoadResourceList()
        {
            IsBusy = true;
            var oView = new wResourceList();
            var oViewModel = new Resource.ResourceListViewModel(oView);
            oViewModel.Init();
            oView.DataContext = oViewModel;
            IsBusy = false;
            oViewModel.OpenView(this.ViewCore);
        }
        /// <summary>
        /// Unlike the other loaders, this one leaves IsBusy untouched.
        /// </summary>
        private void LoadAppSettings()
        {
            var oView = new wAppSetting();
            var oViewModel = new AppSetting.AppSettingViewModel(oView);
            oViewModel.Init();
            oView.DataContext = oViewModel;
            oViewModel.OpenView(this.ViewCore);
        }
        private void LoadDeviceList()
        {
            IsBusy = true;
            var oView = new wDeviceList();
            var oViewModel = new Device.DeviceListViewModel(oView);
            // DeviceListViewModel.Init starts the device load on a worker thread and returns at
            // once, so the list window may open before its grid has data.
            oViewModel.Init();
            oView.DataContext = oViewModel;
            IsBusy = false;
            oViewModel.OpenView(this.ViewCore);
        }
        public void LoadUserList()
        {
            IsBusy = true;
            var oView = new wUserList();
            var oViewModel = new User.UserListViewModel(oView);
            oViewModel.Init();
            oView.DataContext = oViewModel;
            IsBusy = false;
            oViewModel.OpenView(this.ViewCore);
        }

       
        /// <summary>
        /// The login view model is initialized, DialogResult is set and this window is closed, all
        /// before the login window opens. OpenView gets null as owner because this window is
        /// already closed by then.
        /// </summary>
        private void LogOut()
        {
            var oView = new wLogin();
            var oViewModel = new EvdeLor.GUI.ViewModel.User.LoginViewModel(oView);
            oViewModel.Init();
            DialogResult = true;
            ((Window)ChildView).Close();
            oView.DataContext = oViewModel;
            oViewModel.OpenView(null);
        }
        /// <summary>
        /// Marks every device sync-required, as the monitor does for the selected ones; devices
        /// with no MAC address are skipped.
        /// </summary>
        private void ForceSync()
        {
            var oDeviceManager = new DeviceManager();
            foreach (var device in oDeviceManager.SelectAllDevices())
            {
                // Only a null MAC address is skipped; any other value, including an empty string,
                // is passed on to the update.
                if (device.MacAddress != null)
                    oDeviceManager.UpdateIsSyncRequiredFlagByMACAddress(device.MacAddress, true);
            }
        }
    }
}
