using System.Globalization;
using System.Windows;
using System.Windows.Controls;

using MahApps.Metro.Controls;

using GarbeRel.CommonUtility.ValidationRules;

using EvdeLor.GUI.ViewModel.Resource;
using EvdeLor.GUI.View.Resource;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wResource.xaml
    /// </summary>
    public partial class wResource : MetroWindow, IResourceView
    {
        public ResourceViewModel moResourceViewModel { get; set; }

        public wResource()
        {
            InitializeComponent();
        }

        #region Event Handler Methods
        /// <summary>
        /// [EventHandler] Method is called when the form loads
        /// </summary>
        private void OnResourceFormLoaded(object sender, RoutedEventArgs e)
        {
            // ValidateData uses this view model, so DataContext must be a ResourceViewModel when
            // the form loads.
            moResourceViewModel = ((ResourceViewModel)this.DataContext);
            tbResourceName.Focus();
        }
        #endregion

        #region Public Interface Methods
        /// <summary>
        /// This method is used to highlight the input error on the UI
        /// </summary>
        private void MarkInvalid(Control pTb, BaseValidationRule pRule)
        {
            var oValidationError = new ValidationError(
                pRule, pTb.GetBindingExpression(TextBox.TextProperty));

            oValidationError.ErrorContent = pRule.ErrorMessage;
            Validation.MarkInvalid(
                    pTb.GetBindingExpression(TextBox.TextProperty), oValidationError);
        }

        /// <summary>
        /// The name must be given and not yet used by another resource.
        /// </summary>
        public bool ValidateData()
        {
            var oRuleResourceName = new NotNullOrWhiteSpaceValidationRule { ErrorMessage = Properties.Resource.EnterResourceName };
            // This rule only carries the duplicate message; the check is the view model's.
            var oRuleDuplicateResourceName = new NotNullOrWhiteSpaceValidationRule { ErrorMessage = Properties.Resource.DuplicateResourceName };

            if (!oRuleResourceName.Validate(moResourceViewModel.ResourceModel.ResourceName, CultureInfo.CurrentCulture).IsValid)
            {
                MarkInvalid(tbResourceName, oRuleResourceName);
                return false;
            }
            // A false result means the name is already taken.
            if (!moResourceViewModel.CheckForDuplicateResourceName())
            {
                MarkInvalid(tbResourceName, oRuleDuplicateResourceName);
                return false;
            }
            return true;
        }

        public void SetVisibilityForWebBrowserTextBox(bool bVisible)
        {
            lWebBrowser.Visibility = bVisible ? Visibility.Visible : Visibility.Collapsed;
            tbWebBrowser.Visibility = bVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        public void SetVisibilityForBrowseButton(bool bVisible)
        {
            btnBrowse.Visibility = bVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        public void SetVisibilityForAdvancedConfigurationButton(bool bVisible)
        {
            btnAdvancedConfiguration.Visibility = bVisible ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion
    }
}
