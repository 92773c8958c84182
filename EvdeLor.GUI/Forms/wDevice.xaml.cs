/*
 * Validates the device edit form in code before its data is accepted. ValidateData reads the
 * values held by the view model, which is taken from DataContext when the window loads. It runs
 * not-empty, duplicate-name, numeric and non-negative checks and marks each failing text box
 * through WPF's Validation.MarkInvalid, so the error shows on that control. A missing theme is
 * reported instead as a message box through the view model's message service, and only after every
 * field check has passed.
 */
using System.Windows;
using System.Windows.Controls;
using EvdeLor.BAL.Model;
using System.Net.Sockets;
using EvdeLor.GUI.ViewModel.Device;
using EvdeLor.GUI.View.Device;
using System.Globalization;
using CommonUtility.ValidationRules;
using GarbeRel.CommonUtility.ValidationRules;
using EvdeLor.GUI.ViewModel.Base;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wDevice.xaml
    /// </summary>
    public partial class wDevice : MahApps.Metro.Controls.MetroWindow, IDeviceView
    {
        #region Properties

        /// <summary>
        /// Set from DataContext in OnDeviceFormLoaded; ValidateData reads every value through it,
        /// so it must not run before the window has loaded.
        /// </summary>
        public DeviceViewModel moDeviceViewModel { get; set; }

        #endregion

        public wDevice()
        {
            InitializeComponent();
        }

        #region Private Methods

        /// <summary>
        /// Builds a ValidationError tied to the control's Text binding and marks that binding
        /// invalid, so the text box shows the message. When pCyrillic is true, the given rule's
        /// message is replaced by the fixed SymbolsNotAllowed text.
        /// </summary>
        private void MarkInvalid(Control pTb, BaseValidationRule pRule, bool pCyrillic)
        {
            if (pCyrillic)
            {
                ValidationError error = new ValidationError(new BaseValidationRule(), pTb.GetBindingExpression(TextBox.TextProperty));
                error.ErrorContent = Properties.Resource.SymbolsNotAllowed;
                Validation.MarkInvalid(pTb.GetBindingExpression(TextBox.TextProperty), error);
            }
            else
            {
                // The message is copied from pRule.ErrorMessage at this moment, so ValidateData
                // can reassign the same rule's message for the next field without changing errors
                // already set.
                ValidationError error = new ValidationError(pRule, pTb.GetBindingExpression(TextBox.TextProperty));
                error.ErrorContent = pRule.ErrorMessage;
                Validation.MarkInvalid(pTb.GetBindingExpression(TextBox.TextProperty), error);
            }
        }

        #endregion


        #region Events

        /// <summary>
        /// Returns false when any check fails. One NotNullOrWhiteSpace rule instance is reused for
        /// all four empty checks, with its ErrorMessage set just before each use.
        /// </summary>
        public bool ValidateData()
        {
            bool isValidated = true;

            GarbeRel.CommonUtility.ValidationRules.NotNullOrWhiteSpaceValidationRule notNullOrEmptyRule;
            CommonUtility.ValidationRules.IsNumberValidationRule isHeightNumberRule;
            CommonUtility.ValidationRules.IsNumberValidationRule isWidthNumberRule;

            CommonUtility.ValidationRules.IsNumberNegativeValidation isHeightNumberNegative;
            CommonUtility.ValidationRules.IsNumberNegativeValidation isWidthNumberNegative;

            notNullOrEmptyRule = new GarbeRel.CommonUtility.ValidationRules.NotNullOrWhiteSpaceValidationRule();
            isHeightNumberRule = new IsNumberValidationRule();
            isWidthNumberRule = new IsNumberValidationRule();

            isHeightNumberNegative = new IsNumberNegativeValidation();
            isWidthNumberNegative = new IsNumberNegativeValidation();

            notNullOrEmptyRule.ErrorMessage = Properties.Resource.EnterDeviceName;
            if (!notNullOrEmptyRule.Validate(moDeviceViewModel.DeviceModel.DeviceName, CultureInfo.CurrentCulture).IsValid)
            {
                isValidated = false;
                MarkInvalid(tbDeviceName, notNullOrEmptyRule, false);
            }
            else
            {
                // The duplicate check runs only for a non-empty name. The rule is passed to
                // MarkInvalid here only to carry the duplicate-name message, and a false result
                // from CheckForDuplicateDevices is treated as a duplicate.
                notNullOrEmptyRule.ErrorMessage = Properties.Resource.DuplicateDeviceName;
                if (!this.moDeviceViewModel.CheckForDuplicateDevices())
                {
                    isValidated = false;
                    MarkInvalid(tbDeviceName, notNullOrEmptyRule, false);
                }
            }

            notNullOrEmptyRule.ErrorMessage = Properties.Resource.EnterTableNumber;
            if (!notNullOrEmptyRule.Validate(moDeviceViewModel.DeviceModel.TableNumber, CultureInfo.CurrentCulture).IsValid)
            {
                isValidated = false;
                MarkInvalid(tbTableNumber, notNullOrEmptyRule, false);
            }

            notNullOrEmptyRule.ErrorMessage = Properties.Resource.EnterResolutionHeight;
            if (!notNullOrEmptyRule.Validate(moDeviceViewModel.ResolutionHeight, CultureInfo.CurrentCulture).IsValid)
            {
                isValidated = false;
                MarkInvalid(tbResolutionHeight, notNullOrEmptyRule, false);
            }

            notNullOrEmptyRule.ErrorMessage = Properties.Resource.EnterResolutionWidth;
            if (!notNullOrEmptyRule.Validate(moDeviceViewModel.ResolutionWidth, CultureInfo.CurrentCulture).IsValid)
            {
                isValidated = false;
                MarkInvalid(tbResolutionWidth, notNullOrEmptyRule, false);
            }

            // A non-numeric height returns at once, so the width, sign and theme checks are
            // skipped. For example, height "abc" and width "-5" mark only the height box and
            // return false.
            isHeightNumberRule.ErrorMessage = Properties.Resource.HeightIsNaN;
            if (!isHeightNumberRule.Validate(moDeviceViewModel.ResolutionHeight, CultureInfo.CurrentCulture).IsValid)
            {
                isValidated = false;
                MarkInvalid(tbResolutionHeight, isHeightNumberRule, false);
                return isValidated;
            }

            isWidthNumberRule.ErrorMessage = Properties.Resource.WidthIsNan;
            if (!isWidthNumberRule.Validate(moDeviceViewModel.ResolutionWidth, CultureInfo.CurrentCulture).IsValid)
            {
                isValidated = false;                
                MarkInvalid(tbResolutionWidth, isWidthNumberRule, false);
                return isValidated;
            }

            // Sign checks run only when both values passed the number checks, and they do not
            // return early, so a negative height and a negative width are both marked.
            isHeightNumberNegative.ErrorMessage = Properties.Resource.HeightIsNegative;
            if (!isHeightNumberNegative.Validate(moDeviceViewModel.ResolutionHeight, CultureInfo.CurrentCulture).IsValid)
            {
                isValidated = false; 
                MarkInvalid(tbResolutionHeight, isHeightNumberNegative, false);
            }

            isWidthNumberNegative.ErrorMessage = Properties.Resource.WidthIsNegative;
            if (!isWidthNumberNegative.Validate(moDeviceViewModel.ResolutionWidth, CultureInfo.CurrentCulture).IsValid)
            {
                isValidated = false; 
                MarkInvalid(tbResolutionWidth, isWidthNumberNegative, false);
            }

            // The theme is checked last and only when every field passed, so the user sees field
            // errors on the form first and the message box only after those are fixed. Null and
            // empty theme names both count as missing.
            if (isValidated)
            {
                if (moDeviceViewModel.SelectedThemeName.Value == "" || moDeviceViewModel.SelectedThemeName.Value == null)
                {
                    isValidated = false;
                    moDeviceViewModel.MessageService.ShowError(this, Properties.Resource.SelectTheme);
                    return false;
                }
            }

            return isValidated;
        }

        private void OnDeviceFormLoaded(object sender, RoutedEventArgs e)
        {
            this.moDeviceViewModel = (DeviceViewModel)this.DataContext;
            tbDeviceName.Focus();            
        }

        #endregion               

    }
}
