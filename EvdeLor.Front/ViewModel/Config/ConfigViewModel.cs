/*
 * Drives the configuration window and the start-up hand-over to the display screen.
 * InitializeConnection builds a SQL connection string from the entered or saved IP and credentials
 * and tests it; on success it sets EFUnitOfWork.DefaultConnectionString, so it runs before any
 * manager call here. Connect loads the device list, and Save validates, writes FrontConfiguration
 * and runs the start-up path again. InitializeFrontScreen, run from the window's constructor,
 * reads the saved configuration and resolves the device. It then either synchronizes on a worker
 * thread and opens the display, or, when the server is unreachable, opens the display from the
 * saved settings.
 */
using CommonUtility.Logging;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Utils;
using EvdeLor.Front.Properties;
using EvdeLor.Front.View.Base;
using EvdeLor.Front.View.Config;
using EvdeLor.Front.ViewModel.Screen;
using EvdeLor.Sync;
using System;
using System.Collections.Generic;
using System.Data.EntityClient;
using System.Data.SqlClient;
using System.Management;
using System.Waf.Applications;
using System.Waf.Presentation.Services;
using System.Windows;
using System.Windows.Forms;

namespace EvdeLor.Front.ViewModel.Config
{
    public class ConfigViewModel : Base.ViewModel
    {
        private static readonly ILog Log = RestoLogManager.GetLogger<ConfigViewModel>();

        private DeviceModel _SelectedDevice;
        /// <summary>
        /// Backing field of CurrentDevice, the settings handed to the display screen.
        /// </summary>
        private DeviceConfig _deviceFront = null;

        /// <summary>
        /// Matches Synchronization so it can be started with BeginInvoke and finished with
        /// EndInvoke.
        /// </summary>
        private delegate void SynchDelegate();
        public DelegateCommand ConnectCommand { get; set; }

        public DelegateCommand SaveIPCommand { get; set; }
        

        public string BackOfficeIP { get; set; }
        /// <summary>
        /// A blank User or Password means the saved value is kept, both in InitializeConnection and
        /// in WriteConfigFile.
        /// </summary>
        public string User { get; set; }
        /// <summary>
        /// Filled from the window's PasswordChanged handler, since a PasswordBox is not bound.
        /// </summary>
        public string Password { get; set; }

        public DeviceModel SelectedDevice
        {
            get { return _SelectedDevice; }
            set
            {
                _SelectedDevice = value;
                RaisePropertyChanged("SelectedDevice");
            }
        }

        /// <summary>
        /// Replaced as a whole by ConnectBackOffice, which raises the change notification itself.
        /// </summary>
        public List<DeviceModel> DeviceList { get; set; }

        public SqlConnection BackOfficeSQLConnection { get; set; }

        /// <summary>
        /// Result of the last InitializeConnection; Synchronization reads it on the worker thread
        /// and the display screen receives a copy.
        /// </summary>
        public bool IsServerConnectionAvailable { get; set; }

        public DeviceConfig CurrentDevice
        {
            set
            {
                _deviceFront = value;
                RaisePropertyChanged("CurrentDevice");
            }
            get { return _deviceFront; }
        }

        /// <summary>
        /// Plain property; its notification is raised by hand around the background sync.
        /// </summary>
        public bool IsSyncInProgress { get; set; }
        private DelegateCommand _languageEnglishCommand;
        private DelegateCommand _languageRussianCommand;

        public DelegateCommand LanguageEnglishCommand
        {
            get { return _languageEnglishCommand; }
            set
            {
                _languageEnglishCommand = value;
                RaisePropertyChanged("LanguageEnglishCommand");
            }
        }

        public DelegateCommand LanguageRussianCommand
        {
            get { return _languageRussianCommand; }
            set
            {
                _languageRussianCommand = value;
                RaisePropertyChanged("LanguageRussianCommand");
            }
        }

        /// <summary>
        /// Width and height come from the theme's "WxH" resolution string, split in
        /// OpenDisplayScreen.
        /// </summary>
        private string _resolutionHeight;
        public string ResolutionHeight
        {
            get { return _resolutionHeight; }
            set { _resolutionHeight = value; RaisePropertyChanged("ResolutionHeight"); }
        }


        private string _resolutionWidth;
        public string ResolutionWidth
        {
            get { return _resolutionWidth; }
            set { _resolutionWidth = value; RaisePropertyChanged("ResolutionWidth"); }
        }


        /// <summary>
        /// Commands are created later, in Init, which the window calls before binding.
        /// </summary>
        public ConfigViewModel(IChildDialogView view) : base(view)
        {
            MessageService = new MessageService();
        }

        public void Init()
        {
            ConnectCommand = new DelegateCommand(ConnectBackOffice);
            SaveIPCommand = new DelegateCommand(SaveIP);
            LanguageEnglishCommand = new DelegateCommand(LanguageEnglish);
            LanguageRussianCommand = new DelegateCommand(LanguageRussian);
        }

        /// <summary>
        /// The language is stored as a culture name and the application restarts so the new
        /// resources load; LanguageEnglish does the same with "en-US".
        /// </summary>
        private void LanguageRussian()
        {
            FrontConfiguration.Instance.Language = "ru-RU";

            SaveLanguage();

            App.Restart();
        }

        private void LanguageEnglish()
        {
            FrontConfiguration.Instance.Language = "en-US";

            SaveLanguage();

            App.Restart();
        }

        /// <summary>
        /// Before Connect (no device chosen) nothing can be read from the back office and a saved
        /// configuration without a device would break the next start: the language is stored alone.
        /// </summary>
        private void SaveLanguage()
        {
            if (SelectedDevice == null)
                FrontConfiguration.Persist();
            else
                WriteConfigFile();
        }

        /// <summary>
        /// Validates through the view and requires a chosen device, then writes the file and runs
        /// the normal start-up path on what was just written.
        /// </summary>
        private void SaveIP()
        {
            // The pattern match makes this a no-op when the view is not an IConfigView.
            if (ViewCore is IConfigView cView)
            {
                if (cView.ValidateData())
                {
                    if (SelectedDevice == null)
                    {
                        MessageService.ShowError(ViewCore, Resources.ErrorSelectDevice);
                        return;
                    }
                    WriteConfigFile();
                    InitializeFrontScreen();
                }
            }
        }

        private void ConnectBackOffice()
        {
            // A direct cast: here the view must implement IConfigView.
            IConfigView cView = (IConfigView)ViewCore;

            if (cView.ValidateData())
            {   InitializeConnection();

                if (IsServerConnectionAvailable)
                {
                    DeviceManager oDeviceManager = new DeviceManager();
                    DeviceList = oDeviceManager.SelectAllDevices();
                    RaisePropertyChanged("DeviceList");
                    // Lets the window select the first device and enable saving.
                    cView.UpdateGUI();
                }
                else
                {
                    MessageService.ShowError(ViewCore, Resources.DisconnectedBackOffice);
                }
            }
        }

        /// <summary>
        /// Returns early, leaving the configuration window open, when there is no configuration, no
        /// saved IP or no saved settings, as on a first run.
        /// </summary>
        public void InitializeFrontScreen()
        {
            Log.Info("InitializeFrontScreen ");

         FrontConfiguration oConfig = FrontConfiguration.Instance;

         if (oConfig == null)
         {
            Log.Info("Config File could not be parsed.");
            return;
         }
         if(oConfig.BackOfficeIP == null)
            return;

        // Trimmed before being copied to BackOfficeIP, because InitializeConnection uses
        // BackOfficeIP as the data source.
        oConfig.BackOfficeIP = oConfig.BackOfficeIP.Trim();
        BackOfficeIP = oConfig.BackOfficeIP;

            Log.Info("Parsing device file");
            if (oConfig.Settings == null)
            {
                return;
            }


            // The connection string must be set before DeviceManager is used below.
            InitializeConnection();

            if (IsServerConnectionAvailable)
            {
                // Looked up on the server by name; settings written by WriteConfigFile always
                // carry a device, since both of its callers check SelectedDevice first.
                SelectedDevice = new DeviceManager().SelectDevice(oConfig.Settings.Device.DeviceName);

                if (SelectedDevice == null)
                {
                    MessageService.ShowError(ViewCore, Resources.ErrorDeviceNotFound);
                    return;
                }
            }

            try
            {
                if (IsServerConnectionAvailable)
                {
                    Log.Info("Synchronization will started: ");

                    IsSyncInProgress = true;
                    RaisePropertyChanged("IsSyncInProgress");

                    // BeginInvoke runs Synchronization on a thread-pool thread; the delegate is
                    // passed as the state object so the callback can call EndInvoke on it.
                    SynchDelegate del = Synchronization;
                    del.BeginInvoke(new AsyncCallback(CallBackSynchronization), del);
                }
                else
                {
                    // When offline, the last saved settings are shown without any sync.
                    CurrentDevice = FrontConfiguration.Instance.Settings;
                    OpenDisplayScreen();
                }
            }
            catch (Exception ex)
            {
                // Only exceptions from starting the sync are caught here; errors inside
                // Synchronization are caught by CallBackSynchronization.
                Log.Error("Error occured while synchronization", ex);
            }
        }

        /// <summary>
        /// Credentials are chosen in order: the value typed in the window, then the one saved in
        /// the configuration, then a built-in default; e.g. a blank User with a saved user "abc"
        /// connects as "abc".
        /// </summary>
        public void InitializeConnection()
        {
            Log.Info("Initilizing connection on IP: {0}", BackOfficeIP);
            Log.Info("User {0}", FrontConfiguration.Instance.User);
            SqlConnectionStringBuilder oSqlBuilder = new SqlConnectionStringBuilder()
            {
                ["Data Source"] = BackOfficeIP,
                ["User ID"] = string.IsNullOrEmpty(User) ? (string.IsNullOrEmpty(FrontConfiguration.Instance.User) ? "cds_client" : FrontConfiguration.Instance.User) : User,
                ["Password"] = string.IsNullOrEmpty(Password) ? (string.IsNullOrEmpty(FrontConfiguration.Instance.Password) ? "<db-password>" : FrontConfiguration.Instance.Password) : Password
            };

            // Logs a copy with the password masked and leaves the real builder untouched.
            Log.Info(new SqlConnectionStringBuilder(oSqlBuilder.ConnectionString) { Password = "*****" }.ConnectionString);
            IsServerConnectionAvailable = TestConnection(oSqlBuilder.ConnectionString);

            // The entity connection string is replaced only when the test succeeds; after a failed
            // test the previous value stays.
            if (IsServerConnectionAvailable)
            {
                // The metadata names the EvdeLorScreen model resources embedded in the assembly;
                // renaming the model breaks the connection.
                EntityConnectionStringBuilder entityBuilder = new EntityConnectionStringBuilder
                {
                    Provider = "System.Data.SqlClient",
                    ProviderConnectionString = oSqlBuilder.ConnectionString,
                    Metadata = "res://*/" +
                                    "DataContext." + "EvdeLorScreen" + ".csdl|" +
                                    "res://*/" +
                                    "DataContext." + "EvdeLorScreen" + ".ssdl|" +
                                    "res://*/" +
                                    "DataContext." + "EvdeLorScreen" + ".msl"
                };

                EFUnitOfWork.DefaultConnectionString = entityBuilder.ConnectionString;
                Log.Info(entityBuilder.Metadata);

                IsServerConnectionAvailable = true;
            }
            Log.Trace("IsServerConnectionAvailable: {0}", IsServerConnectionAvailable);
        }

        /// <summary>
        /// Saves the IP, credentials, selected device, theme, layouts and standby time, then
        /// persists. Language switches after Connect call this too. As in InitializeConnection,
        /// credentials left blank keep the saved ones.
        /// </summary>
        private void WriteConfigFile()
        {
            FrontConfiguration oConfig = FrontConfiguration.Instance;
            oConfig.BackOfficeIP = BackOfficeIP;
            oConfig.User = string.IsNullOrEmpty(User) ? oConfig.User : User;
            oConfig.Password = string.IsNullOrEmpty(Password) ? oConfig.Password : Password;

            DeviceConfig oDeviceConfig = new DeviceConfig();
            oDeviceConfig.Device = SelectedDevice;


            if(SelectedDevice != null)
            { 
                // The device must have a ThemeId, and its theme must have both layout ids; .Value
                // on a null one throws InvalidOperationException.
                oDeviceConfig.Theme = new ThemeManager().SelectTheme(SelectedDevice.ThemeId.Value);
                oDeviceConfig.Theme.Layout_BannerAdId = new LayoutManager().SelectLayout(oDeviceConfig.Theme.BannerAdId.Value);
                oDeviceConfig.Theme.Layout_StandByAdId = new LayoutManager().SelectLayout(oDeviceConfig.Theme.StandByAdId.Value);
            }
            oDeviceConfig.StandByTime = new AppSettingsManager().GetValueFromAppSettings(BAL.Helper.EnumsHelper.AppSettingsEnum.STANDBYTIME);
            oConfig.Settings = oDeviceConfig;
            FrontConfiguration.Persist();
        }

        /// <summary>
        /// Runs on the worker thread started by InitializeFrontScreen. It refreshes the device by
        /// Id, the theme, the layouts and the standby time from the server and persists them. It
        /// then starts SyncManager with the local campaign and resource paths and sets the
        /// sync-required flag for this machine's MAC address to false; exceptions reach
        /// CallBackSynchronization through EndInvoke.
        /// </summary>
        private void Synchronization()
        {

            DeviceConfig oDeviceConfig = FrontConfiguration.Instance.Settings;

            if (IsServerConnectionAvailable)
            {
                oDeviceConfig.Device = new DeviceManager().SelectDevice(oDeviceConfig.Device.Id);

                if (oDeviceConfig.Device == null)
                {
                    return;
                }

                oDeviceConfig.Theme = new ThemeManager().SelectTheme(oDeviceConfig.Device.ThemeId.Value);
                oDeviceConfig.Theme.Layout_BannerAdId = new LayoutManager().SelectLayout(oDeviceConfig.Theme.BannerAdId.Value);
                oDeviceConfig.Theme.Layout_StandByAdId = new LayoutManager().SelectLayout(oDeviceConfig.Theme.StandByAdId.Value);

                oDeviceConfig.StandByTime = new AppSettingsManager().GetValueFromAppSettings(BAL.Helper.EnumsHelper.AppSettingsEnum.STANDBYTIME);
                FrontConfiguration.Persist();
            }
            // Set before the sync starts, so the display screen opened afterwards receives these
            // settings.
            CurrentDevice = oDeviceConfig;
            SyncManager.Instance.InitSync(oDeviceConfig, FrontConfiguration.OfflineResourcesFolderPath);
            Log.Info("Start Sync");
            SyncManager.Instance.StartSync(FrontConfiguration.CampaignFilePath, FrontConfiguration.ResourceFilePath);

            Log.Debug("Updating IsSyncRequiredFlagByMACAddress = false");
            DeviceManager oDeviceManager = new DeviceManager();
            // Keyed by the colon-free MAC from GetMACAddress, e.g. "AA:BB:CC:DD:EE:FF" is sent as
            // "AABBCCDDEEFF".
            oDeviceManager.UpdateIsSyncRequiredFlagByMACAddress(GetMACAddress(), false);
        }

        /// <summary>
        /// Runs on a worker thread; the display window must be created through the dispatcher. A
        /// failed sync is reported and the configuration window stays open.
        /// </summary>
        public void CallBackSynchronization(IAsyncResult ar)
        {
            IsSyncInProgress = false;
            RaisePropertyChanged("IsSyncInProgress");
            // EndInvoke rethrows any exception that Synchronization threw, so a failed sync lands
            // in the catch below.
            try
            {
                ((SynchDelegate)ar.AsyncState).EndInvoke(ar);
            }
            catch (Exception ex)
            {
                Log.Error("Error occured while synchronization", ex);
                System.Windows.Application.Current.Dispatcher.Invoke(() => MessageService.ShowError(ViewCore, ex.Message));
                return;
            }
            Log.Info("Synchronization Completed Opening Display Screen.");
            System.Windows.Application.Current.Dispatcher.Invoke(() => OpenDisplayScreen());
        }

        /// <summary>
        /// Splits the theme resolution on a lowercase "x", e.g. "1920x1080" gives width "1920" and
        /// height "1080"; a string without "x" makes res[1] throw IndexOutOfRangeException.
        /// </summary>
        public void OpenDisplayScreen()
        {
            Log.Trace("Opening Display Screen.");
            var oWindow = new Forms.wDisplayScreen();
            var screenModel = new Screen.DisplayScreenViewModel(oWindow);
            screenModel.CurrentDeviceConfig = CurrentDevice;
            screenModel.IsServerConnectionAvailable = IsServerConnectionAvailable;

            Log.Trace("Server Connection available");

            var resolution = screenModel.CurrentDeviceConfig.Theme.Resolution;

            Log.Trace("Display Screen: Resolution: " + resolution);

            string[] separator = {"x"};
            string[] res = resolution.Split(separator, System.StringSplitOptions.None);


            ResolutionWidth = res[0];
            ResolutionHeight = res[1];

            screenModel.ResolutionHeight = ResolutionHeight;
            screenModel.ResolutionWidth = ResolutionWidth;
            oWindow.DataContext = screenModel;
            screenModel.Init();
            // Set before CloseView so the configuration window's closing handler does not shut the
            // application down.
            DialogResult = true;
            CloseView();
            // ShowDialog blocks the caller until the display screen closes.
            screenModel.OpenView();
        }

        /// <summary>
        /// Opens a connection with a 3-second timeout; any exception counts as unreachable, and the
        /// using block disposes the connection either way.
        /// </summary>
        private bool TestConnection(string sSQLConnectionString)
        {
            SqlConnectionStringBuilder conStrBuilder = new SqlConnectionStringBuilder();
            conStrBuilder.ConnectionString = sSQLConnectionString;
            conStrBuilder.ConnectTimeout = 3;

            using (SqlConnection cn = new SqlConnection(conStrBuilder.ConnectionString))
            {
                try
                {
                    cn.Open();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }


        /// <summary>
        /// Returns the MAC address of the first IP-enabled adapter in WMI enumeration order,
        /// without colons, or an empty string when none is enabled; any failure is rethrown as a
        /// plain Exception carrying the original message.
        /// </summary>
        public string GetMACAddress()
        {
            try
            {
                ManagementClass managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
                String sMACAddress = String.Empty;

                foreach (ManagementObject managementObject in managementObjectCollection)
                {
                    if (sMACAddress == String.Empty) // only return MAC Address from first card  
                    {
                        if ((bool)managementObject["IPEnabled"])
                        {
                            sMACAddress = managementObject["MacAddress"].ToString();
                        }
                    }
                    // Every object is disposed, including those after the match.
                    managementObject.Dispose();
                }
                managementObjectCollection.Dispose();
                managementClass.Dispose();
                sMACAddress = sMACAddress.Replace(":", "");
                return sMACAddress;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
