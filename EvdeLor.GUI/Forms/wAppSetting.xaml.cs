/*
 * Validates the SMTP settings window and flags bad fields. ValidateData checks server, port, email
 * address and password with rule objects. Text boxes are marked through WPF binding validation,
 * while the password box gets a red border and tooltip. Both load handlers take the view model
 * from DataContext, so moAppSettingViewModel must be set by them before ValidateData runs. The
 * password handler also lets the view model pull the password box's text on demand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wAppSetting.xaml
    /// </summary>
    public partial class wAppSetting : EvdeLor.GUI.View.AppSetting.IAppSettingView
    {
        #region Declaration And definition
        /// <summary>
        /// Stays null until a load handler runs; ValidateData dereferences it without a check.
        /// </summary>
        public ViewModel.AppSetting.AppSettingViewModel moAppSettingViewModel { get; set; }
        #endregion Declaration And definition

        #region Constructors and Destructors
        public wAppSetting()
        {
            InitializeComponent();
        }
        #endregion Constructors and Destructors

        #region Supplementary Methods/ Event Handlers

        #region Control Event Validators
        /// <summary>
        /// Resets only the password box styling; errors put on text boxes through
        /// Validation.MarkInvalid are not cleared here.
        /// </summary>
        private void ClearInvalid()
        {
            pbPassword.BorderBrush = Brushes.LightGray;
            pbPassword.BorderThickness = new Thickness(0.75);
            pbPassword.ToolTip = null;
        }

        private void MarkInvalid(Control pTb, GarbeRel.CommonUtility.ValidationRules.BaseValidationRule pRule, bool pIsPassword = false, bool pCyrillic = false)
        {

            // Text controls need a binding on TextBox.TextProperty, because the error is attached
            // to that binding expression; the password path styles the control directly instead.
            if (!pIsPassword)
            {
                if (pCyrillic)
                {
                    // In the symbols case the rule object only fills the error's required rule
                    // slot; the shown text comes from the SymbolsNotAllowed resource.
                    ValidationError vvsErrorCyrillic = new ValidationError(new GarbeRel.CommonUtility.ValidationRules.BaseValidationRule(), pTb.GetBindingExpression(TextBox.TextProperty));
                    vvsErrorCyrillic.ErrorContent = Properties.Resource.SymbolsNotAllowed;
                    Validation.MarkInvalid(pTb.GetBindingExpression(TextBox.TextProperty), vvsErrorCyrillic);
                }
                else
                {
                    ValidationError vvsError = new ValidationError(pRule, pTb.GetBindingExpression(TextBox.TextProperty));
                    vvsError.ErrorContent = pRule.ErrorMessage;

                    Validation.MarkInvalid(pTb.GetBindingExpression(TextBox.TextProperty), vvsError);
                }
            }
            else
            {
                // The border is set on pbPassword whatever control is passed, while the tooltip
                // below goes on pTb.
                pbPassword.BorderBrush = Brushes.Red;
                pbPassword.BorderThickness = new Thickness(1.5);

                ToolTip oToolTip = new ToolTip();

                if (pCyrillic)
                {
                    oToolTip.Content = Properties.Resource.SymbolsNotAllowed;
                }
                else
                {
                    oToolTip.Content = pRule.ErrorMessage;
                }
                pTb.ToolTip = oToolTip;
            }
        }

        /// <summary>
        /// Runs every check instead of stopping at the first failure, so all bad fields are marked
        /// at once; returns true only if none failed.
        /// </summary>
        public bool ValidateData()
        {
            bool validated = true;
            GarbeRel.CommonUtility.ValidationRules.NotNullOrWhiteSpaceValidationRule vvsRule = new GarbeRel.CommonUtility.ValidationRules.NotNullOrWhiteSpaceValidationRule();
            GarbeRel.CommonUtility.ValidationRules.EmailValidationRule vvsRuleForEmail = new GarbeRel.CommonUtility.ValidationRules.EmailValidationRule();

            // One rule instance is reused with its message swapped before each check; this works
            // because MarkInvalid copies the message at once.
            vvsRule.ErrorMessage = Properties.Resource.EnterServerName;
            if (!vvsRule.Validate(moAppSettingViewModel.AppSettingModel.SMTPSERVER, CultureInfo.CurrentCulture).IsValid)
            {
                validated = false;
                MarkInvalid(tbServer, vvsRule);
            }

            vvsRule.ErrorMessage = Properties.Resource.EnterPortNumber;
            if (!vvsRule.Validate(moAppSettingViewModel.AppSettingModel.SMTPPORT, CultureInfo.CurrentCulture).IsValid)
            {
                validated = false;
                MarkInvalid(tbPort, vvsRule);
            }

            vvsRuleForEmail.ErrorMessage = Properties.Resource.EnterProperEmailAddress;
            vvsRule.ErrorMessage = Properties.Resource.EnterNetworkEmailAddress;
            if (!vvsRule.Validate(moAppSettingViewModel.AppSettingModel.SMTPUSERNAME, CultureInfo.CurrentCulture).IsValid)
            {
                validated = false;
                MarkInvalid(tbEmailAddress, vvsRule);
            }
            else if (!vvsRuleForEmail.Validate(moAppSettingViewModel.AppSettingModel.SMTPUSERNAME, CultureInfo.CurrentCulture).IsValid)
            {
                validated = false;
                MarkInvalid(tbEmailAddress, vvsRuleForEmail);
            }

            vvsRule.ErrorMessage = Properties.Resource.EnterPassword;
            // The password is read from the box, not from the model.
            if (!vvsRule.Validate(pbPassword.Password, CultureInfo.CurrentCulture).IsValid)
            {
                validated = false;
                MarkInvalid(pbPassword, vvsRule, true);
            }
            else
            {
                ClearInvalid();
            }



            return validated;
        }
        #endregion Control Event Validators

        #region Form Event Handlers
        private void OnAppSettingFormLoaded(object sender, RoutedEventArgs e)
        {
            // The cast gives null when DataContext is null and throws when it holds another type.
            moAppSettingViewModel = (ViewModel.AppSetting.AppSettingViewModel)DataContext;
            tbServer.Focus();
        }

        private void OnPasswordLoaded(object sender, RoutedEventArgs e)
        {
            moAppSettingViewModel = (ViewModel.AppSetting.AppSettingViewModel)DataContext;
            // Answers HarvestPassword with the box's current text, because PasswordBox.Password
            // cannot be data-bound.
            moAppSettingViewModel.HarvestPassword += (sender1, args) => args.Password = pbPassword.Password;
            // Seeds the box from the stored model value.
            pbPassword.Password = moAppSettingViewModel.AppSettingModel.SMTPPASSWORD;
        }
        #endregion Form Event Handlers
        #endregion Supplementary Methods/ Event Handlers

    }
}
