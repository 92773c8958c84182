using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Waf.Presentation.Services;
using CommonUtility.Logging;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Utils;
using EvdeLor.GUI.ViewModel.User;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Start window (StartupUri): points the data layer at the connection string of App.config,
    /// checks that the database answers, applies the stored back-office language to the UI culture
    /// and opens the login.
    /// </summary>
    public partial class wSplashScreen : Window
    {
        private static readonly ILog Log = RestoLogManager.GetLogger<wSplashScreen>();

        /// <summary>
        /// The name of the connection string in App.config; EvdeLorScreenEntities' own default.
        /// </summary>
        private const string ConnectionStringName = "name=EvdeLorScreenEntities";

        public wSplashScreen()
        {
            InitializeComponent();
        }

        private async void OnSplashContentRendered(object sender, EventArgs e)
        {
            EFUnitOfWork.DefaultConnectionString = ConnectionStringName;
            tbStatus.Text = Properties.Resource.SplashCommandConnecting;

            // The check runs off the UI thread, so the splash keeps painting while it waits.
            bool connected = await Task.Run(() => CanConnect());
            if (!connected)
            {
                new MessageService().ShowError(this, Properties.Resource.ErrorDatabaseConnection);
                // The splash is the only window: closing it ends the application.
                Close();
                return;
            }

            ApplyLanguage();

            // The login is created before the splash closes, so the application keeps a window.
            var oView = new wLogin();
            var oViewModel = new LoginViewModel(oView);
            oViewModel.Init();
            oView.DataContext = oViewModel;
            Close();
            oViewModel.OpenView(null);
        }

        private static bool CanConnect()
        {
            try
            {
                using (var oUnitOfWork = new EFUnitOfWork())
                {
                    oUnitOfWork.DataContainer.Database.Connection.Open();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// LANGUAGE holds "English" or "Russian", as the settings window stores it; anything else
        /// keeps the current UI culture.
        /// </summary>
        private static void ApplyLanguage()
        {
            try
            {
                string language = new AppSettingsManager().SelectAll().LANGUAGE;
                CultureInfo culture;
                if (language == BAL.Helper.EnumsHelper.ENGLISH)
                    culture = CultureInfo.GetCultureInfo("en-US");
                else if (language == BAL.Helper.EnumsHelper.RUSSIAN)
                    culture = CultureInfo.GetCultureInfo("ru-RU");
                else
                    return;
                Thread.CurrentThread.CurrentUICulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = culture;
                Log.Info("Back office language: {0}", culture.EnglishName);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
