using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

using MahApps.Metro.Controls;

using GarbeRel.CommonUtility.ValidationRules;

using EvdeLor.GUI.ViewModel.Advertise;
using EvdeLor.GUI.View.Advertise;


namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wAdvertise.xaml
    /// </summary>
    public partial class wAdvertise : MetroWindow, IAdvertiseView
    {
        public AdvertiseViewModel moAdvertiseViewModel { get; set; }

        public wAdvertise()
        {
            InitializeComponent();
        }

        #region Event Handler Methods
        /// <summary>
        /// [EventHandler] Method is called when the form loads
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAdvertiseFormLoaded(object sender, RoutedEventArgs e)
        {
            // ValidateData uses this view model, so DataContext must be an AdvertiseViewModel when
            // the form loads.
            moAdvertiseViewModel = ((AdvertiseViewModel)this.DataContext);
            tbAdvertiseName.Focus();
            
        }

        #endregion

        #region Public Interface Methods
        /// <summary>
        /// This method is used to highlight the input error on the UI
        /// </summary>
        /// <param name="pTb">TextBox Name</param>
        /// <param name="pRule">Object of error rule</param>
        /// <param name="pCyrillic">Boolean for specific validation of the Cyrillic character set immediately</param>
        private void MarkInvalid(Control pTb, BaseValidationRule pRule, bool pCyrillic)
        {
            // When pCyrillic is true, pRule is ignored and the SymbolsNotAllowed message is shown.
            if (pCyrillic){
                var oValidationError = new ValidationError(
                new BaseValidationRule(), pTb.GetBindingExpression(TextBox.TextProperty));
                oValidationError.ErrorContent = Properties.Resource.SymbolsNotAllowed;
                Validation.MarkInvalid(
                        pTb.GetBindingExpression(TextBox.TextProperty), oValidationError);
            }
            else
            {
                var oValidationError = new ValidationError(
                pRule, pTb.GetBindingExpression(TextBox.TextProperty));

                oValidationError.ErrorContent = pRule.ErrorMessage;
                Validation.MarkInvalid(
                        pTb.GetBindingExpression(TextBox.TextProperty), oValidationError);
            }
        }

        /// <summary>
        /// This method performs the validation of data to be inserted in the database
        /// </summary>
        /// <returns>boolean for success or not</returns>
        public bool ValidateData()
        {
            bool boolReturn = true;

            var oRuleAdvertiseName = new NotNullOrWhiteSpaceValidationRule { ErrorMessage = Properties.Resource.EnterAdvertiseName };
            // This rule only carries the duplicate message. The duplicate check itself is done by
            // the view model.
            var oRuleDuplicateAdvertiseName = new NotNullOrWhiteSpaceValidationRule { ErrorMessage = Properties.Resource.DuplicateAdvertiseName };

            if (!oRuleAdvertiseName.Validate(moAdvertiseViewModel.AdvertiseModel.AdvertiseName, CultureInfo.CurrentCulture).IsValid)
            {
                boolReturn = false;
                MarkInvalid(tbAdvertiseName, oRuleAdvertiseName, false);
            }
            else
            {
                // Runs only for a non-blank name. A false result means the name is already taken.
                if (!moAdvertiseViewModel.CheckForDuplicateAdvertiseName())
                {
                    boolReturn = false;
                    MarkInvalid(tbAdvertiseName, oRuleDuplicateAdvertiseName, false);
                }
            }
            // Name errors are shown inline on the text box. The later checks show dialogs, one at
            // a time.
            if (boolReturn == false){
                return boolReturn; // no need to check return for others here if validation of advertisemnet name fails
            }

            KeyValuePair<int, string> oSelectedResource = moAdvertiseViewModel.SelectedResourceName;
            // A default KeyValuePair has a null Value, which means no resource was picked.
            if (oSelectedResource.Value == null)
            {
                moAdvertiseViewModel.MessageService.ShowError(this, EvdeLor.GUI.Properties.Resource.SelectResource);
                return false;
            }
            // Both an unset value and 0 are rejected.
            if (moAdvertiseViewModel.AdvertiseModel.VisibilityDuration == null || moAdvertiseViewModel.AdvertiseModel.VisibilityDuration == 0)
            {
                moAdvertiseViewModel.MessageService.ShowError(this, EvdeLor.GUI.Properties.Resource.ErrorVisibilityDuration);
                return false;
            }
            return boolReturn;
        }

        /// <summary>
        /// This method is uesd to make the numericUpDown box visible for the visual media type
        /// </summary>
        /// <param name="bEnabled">boolean - visible or not</param>
        public void SetVisibilityForNumericUpDown(bool bEnabled)
        {
            // Only the enabled state changes. Any duration already entered is kept.
            if (bEnabled == true)
            {
                nudVisibilityDuration.IsEnabled = true;
            }
            else
            {
                nudVisibilityDuration.IsEnabled = false;
            }
        }
        #endregion
    }
}
