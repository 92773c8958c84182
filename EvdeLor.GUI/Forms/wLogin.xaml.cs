using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarbeRel.CommonUtility.ValidationRules;
using MahApps.Metro.Controls;
using EvdeLor.GUI.View.Base;
using EvdeLor.GUI.ViewModel.User;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wLogin.xaml: the username is bound to the view model's UserModel;
    /// the password is handed over through LoginViewModel.HarvestPassword.
    /// </summary>
    public partial class wLogin : MetroWindow, IChildDialogView
    {
        private LoginViewModel moLoginViewModel;

        public wLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both fields must be filled; each empty one is marked.
        /// </summary>
        public bool ValidateData()
        {
            bool validated = true;
            NotNullOrWhiteSpaceValidationRule rule = new NotNullOrWhiteSpaceValidationRule();

            rule.ErrorMessage = Properties.Resource.EnterUsername;
            if (!rule.Validate(moLoginViewModel.UserModel.Username, CultureInfo.CurrentCulture).IsValid)
            {
                validated = false;
                ValidationError error = new ValidationError(rule, tbUsername.GetBindingExpression(TextBox.TextProperty));
                error.ErrorContent = rule.ErrorMessage;
                Validation.MarkInvalid(tbUsername.GetBindingExpression(TextBox.TextProperty), error);
            }

            rule.ErrorMessage = Properties.Resource.EnterPassword;
            if (!rule.Validate(pbPassword.Password, CultureInfo.CurrentCulture).IsValid)
            {
                validated = false;
                // A PasswordBox has no bound text to mark, so its border and tooltip show the fault.
                pbPassword.BorderBrush = Brushes.Red;
                pbPassword.ToolTip = rule.ErrorMessage;
            }
            else
            {
                pbPassword.ClearValue(Control.BorderBrushProperty);
                pbPassword.ToolTip = null;
            }
            return validated;
        }

        private void OnLoginFormLoaded(object sender, RoutedEventArgs e)
        {
            moLoginViewModel = (LoginViewModel)DataContext;
            moLoginViewModel.HarvestPassword += (sender1, args) => args.Password = pbPassword.Password;
            tbUsername.Focus();
        }
    }
}
