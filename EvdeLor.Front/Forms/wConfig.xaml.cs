/*
 * Code-behind for the configuration window, which builds its ConfigViewModel, binds it as
 * DataContext and acts as the IConfigView that the view model calls back into. The view model asks
 * the window to validate input before connecting or saving, and to refresh its controls once
 * devices are loaded. The window in turn passes the password to the view model and shuts the
 * application down when it is closed without DialogResult set.
 */
using GarbeRel.CommonUtility.ValidationRules;
using CommonUtility.Logging;
using EvdeLor.Front.View.Base;
using EvdeLor.Front.View.Config;
using EvdeLor.Front.ViewModel.Base;
using EvdeLor.Front.ViewModel.Config;
using MahApps.Metro.Controls;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvdeLor.Front.Forms
{
    /// <summary>
    /// Interaction logic for wConfig.xaml
    /// </summary>
    public partial class wConfig : MetroWindow, IConfigView
    {
        /// <summary>
        /// Created once in the constructor; every handler below reads it.
        /// </summary>
        private ConfigViewModel moConfigViewModel;

        private static readonly ILog Log = RestoLogManager.GetLogger<wConfig>();

        /// <summary>
        /// The view model is created, initialized and bound before InitializeFrontScreen, which may
        /// close this window and open the display immediately.
        /// </summary>
        public wConfig()
        {
            Log.Info("BRARATRO CDS Front Started");
            Log.Info("Initializing Component");
            this.InitializeComponent();

            moConfigViewModel = new ConfigViewModel(this);

            // ConnectCommand and SaveIPCommand raise no change notification, so Init must run
            // before DataContext is set, or their bindings would read null and never update.
            moConfigViewModel.Init();

            DataContext = moConfigViewModel;
            moConfigViewModel.InitializeFrontScreen();
        }

        /// <summary>
        /// Attaches a WPF validation error to the control's Text binding so its error template
        /// shows the rule's message; password controls are passed over, as a PasswordBox has no
        /// bound Text.
        /// </summary>
        private void MarkInvalid(Control pTb, BaseValidationRule pRule, bool pIsPassword = false)
        {
            if (!pIsPassword)
            {
                ValidationError aError = new ValidationError(pRule, pTb.GetBindingExpression(TextBox.TextProperty));
                aError.ErrorContent = pRule.ErrorMessage;
                Validation.MarkInvalid(pTb.GetBindingExpression(TextBox.TextProperty), aError);
            }

        }

        private void ClearInvalid()
        {
            BorderBrush = Brushes.Transparent;
            ToolTip = null;
        }


        /// <summary>
        /// Only the back-office IP is checked, and it is read from the view model, so the binding
        /// must already have pushed the value; returns false and marks tbBackOfficeIP when the IP
        /// is null, empty or whitespace.
        /// </summary>
        public bool ValidateData()
        {
            bool isValid = true;

            var oNotNullOrWhiteSpaceRule = new NotNullOrWhiteSpaceValidationRule();
            oNotNullOrWhiteSpaceRule.ErrorMessage = Properties.Resources.ErrorBackOfficeIPBlank;

            if (!oNotNullOrWhiteSpaceRule.Validate(moConfigViewModel.BackOfficeIP, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                isValid = false;
                MarkInvalid(tbBackOfficeIP, oNotNullOrWhiteSpaceRule);
            }
            oNotNullOrWhiteSpaceRule.ErrorMessage = Properties.Resources.ErrorBackOfficeIPBlank;

            return isValid;
        }

        /// <summary>
        /// Called by the view model after the device list loads; the first device becomes the
        /// selection through the notifying SelectedDevice setter.
        /// </summary>
        public void UpdateGUI()
        {
            cbDeviceList.IsEnabled = true;
            if (moConfigViewModel.DeviceList != null && moConfigViewModel.DeviceList.Count > 0)
            {
                moConfigViewModel.SelectedDevice = moConfigViewModel.DeviceList[0];
            }
            btnSave.IsEnabled = true;
        }

        public void SetVisibilityForEnglishCommand(bool bVisible)
        {
            // Hidden keeps the button's layout space, unlike Collapsed.
            this.btnEnglish.Visibility = bVisible ? Visibility.Visible : Visibility.Hidden;
        }
        public void SetVisibilityForRussianCommand(bool bVisible)
        {
            this.btnRussian.Visibility = bVisible ? Visibility.Visible : Visibility.Hidden;
        }


        private void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            // OpenDisplayScreen sets DialogResult to true before closing this window, so handing
            // over to the display keeps the application running; any other close ends it.
            if(!moConfigViewModel.DialogResult)
            {
                System.Windows.Application.Current.Shutdown();
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// A PasswordBox cannot be bound, so its text is handed to the view model here.
        /// </summary>
        private void pbPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            moConfigViewModel.Password = pbPassword.Password;
        }
    }
}
