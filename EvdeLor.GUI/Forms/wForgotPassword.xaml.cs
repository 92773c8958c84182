using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;
using GarbeRel.CommonUtility.ValidationRules;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.ViewModel.User;
using EvdeLor.GUI.View.User;
using EvdeLor.GUI.ViewModel.Base;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wForgotPassword.xaml implementing IForgotPassword.
    /// This class is declared as part of MVVM architecture.
    /// </summary>
    public partial class wForgotPassword : MahApps.Metro.Controls.MetroWindow, IForgotPassword
    {
        #region Properties
        /// <summary>
        /// Set from the DataContext on load; ValidateData reads it and fails if called earlier.
        /// </summary>
        private ForgotPasswordViewModel moForgotPasswordViewModel;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="wForgotPassword"/> class.
        /// </summary>
        public wForgotPassword()
        {
            InitializeComponent();
        }
        #endregion        

        #region Events

        #region Private Methods

        /// <summary>
        /// With pIsPassword true nothing is marked, so only text boxes can show a validation error
        /// here.
        /// </summary>
        private void MarkInvalid(Control pTb, BaseValidationRule pRule, bool pIsPassword = false)
        {
            if (!pIsPassword)
            {
                ValidationError error = new ValidationError(pRule, pTb.GetBindingExpression(TextBox.TextProperty));
                error.ErrorContent = pRule.ErrorMessage;
                Validation.MarkInvalid(pTb.GetBindingExpression(TextBox.TextProperty), error);
            }
        }

        /// <summary>
        /// Resets the border and tooltip of the window itself, not of a single field.
        /// </summary>
        private void ClearInvalid()
        {
            BorderBrush = Brushes.Transparent;
            ToolTip = null;
        }

        #endregion

        #region Events

        /// <summary>
        /// Validate the forgot password data
        /// </summary>
        /// <returns></returns>
        public bool ValidateData()
        {
            bool isValidated = true;

            NotNullOrWhiteSpaceValidationRule notNullOrEmptyRule;

            notNullOrEmptyRule = new NotNullOrWhiteSpaceValidationRule();

            // Validate User Name Validation control
            notNullOrEmptyRule.ErrorMessage = Properties.Resource.EnterUsername;
            if (!notNullOrEmptyRule.Validate(moForgotPasswordViewModel.Username, CultureInfo.CurrentCulture).IsValid)
            {
                isValidated = false;
                MarkInvalid(tbUsername, notNullOrEmptyRule);
            }

            notNullOrEmptyRule.ErrorMessage = Properties.Resource.EnterPassword;

            return isValidated;
        }

        /// <summary>
        /// Events handlers the loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The DataContext must be a ForgotPasswordViewModel, or the cast throws at load.
            moForgotPasswordViewModel = (ForgotPasswordViewModel)this.DataContext;
            this.tbUsername.Focus();
        }

        #endregion        

        #endregion
    }
}
