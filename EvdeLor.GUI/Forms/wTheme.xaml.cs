/*
 * Backs the theme edit window. When loaded, it takes its ThemeViewModel from DataContext and
 * focuses the theme name box. ValidateData checks the name and both resolution values held by the
 * view model and flags failing boxes through WPF Validation.MarkInvalid, so their error template
 * shows. The closing handler asks for confirmation when the edit is cancelled or left dirty. Both
 * rely on OnThemeFormLoaded having stored the view model first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Waf.Applications;
using System.Waf.Foundation;
using System.Waf.Applications.Services;
using EvdeLor.GUI.View.Theme;
using System.ComponentModel;
using EvdeLor.GUI.ViewModel.Theme;
using Microsoft.Win32;
using CommonUtility;
using Xceed.Wpf.Toolkit.PropertyGrid;
using EvdeLor.BAL.Model;
using System.Windows.Markup;
using Xceed.Wpf.Toolkit;
using System.Xml.Serialization;
using EvdeLor.GUI.ControlTemplates;
using MahApps.Metro.Controls;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wTheme.xaml
    /// </summary>
    public partial class wTheme : MetroWindow, IThemeView
    {
        public ThemeViewModel moThemeViewModel { get; set; }

        public wTheme()
        {
            InitializeComponent();
        }

        #region --- Validation ---

        /// <summary>
        /// Attaches a ValidationError to the control's Text binding so WPF shows the box as
        /// invalid. With pCyrillic true, the given rule's message is ignored and the
        /// symbols-not-allowed text is used; every caller in this window passes false. The message
        /// is copied into ErrorContent at call time, so a later change to the rule's ErrorMessage
        /// does not alter an error already marked.
        /// </summary>
        private void MarkInvalid(Control pTb, GarbeRel.CommonUtility.ValidationRules.BaseValidationRule pRule, bool pCyrillic)
        {
            if (pCyrillic)
            {
                ValidationError ve = new ValidationError(new GarbeRel.CommonUtility.ValidationRules.BaseValidationRule(), pTb.GetBindingExpression(TextBox.TextProperty));
                ve.ErrorContent = Properties.Resource.SymbolsNotAllowed;
                Validation.MarkInvalid(pTb.GetBindingExpression(TextBox.TextProperty), ve);
            }
            else
            {
                ValidationError ve = new ValidationError(pRule, pTb.GetBindingExpression(TextBox.TextProperty));
                ve.ErrorContent = pRule.ErrorMessage;
                Validation.MarkInvalid(pTb.GetBindingExpression(TextBox.TextProperty), ve);
            }
        }

        /// <summary>
        /// Keeps checking after a failure so several boxes can be flagged at once. The exception is
        /// the number checks, which return early. Returns true only when no check failed.
        /// </summary>
        public bool ValidateData()
        {
            bool valid = true;
            // One not-blank rule serves the name and both resolution fields. Its ErrorMessage is
            // reset before each check because MarkInvalid reads it at that moment.
            GarbeRel.CommonUtility.ValidationRules.NotNullOrWhiteSpaceValidationRule nonNullRule = new GarbeRel.CommonUtility.ValidationRules.NotNullOrWhiteSpaceValidationRule();
            CommonUtility.ValidationRules.IsNumberValidationRule nanRuleHeight = new CommonUtility.ValidationRules.IsNumberValidationRule();
            CommonUtility.ValidationRules.IsNumberValidationRule nanRuleWidth = new CommonUtility.ValidationRules.IsNumberValidationRule();
            CommonUtility.ValidationRules.IsNumberNegativeValidation negativeRuleHeight = new CommonUtility.ValidationRules.IsNumberNegativeValidation();
            CommonUtility.ValidationRules.IsNumberNegativeValidation negativeRuleWidth = new CommonUtility.ValidationRules.IsNumberNegativeValidation();

            /* Validating Null or Empty */

            nonNullRule.ErrorMessage = Properties.Resource.EnterThemeName;
            if (!nonNullRule.Validate(moThemeViewModel.ThemeModel.ThemeName, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbThemeName, nonNullRule, false);
            }
            else
            {
                    // Runs only for a non-blank name. A false result from the view model counts as
                    // a duplicate, and the same rule object then carries the duplicate message.
                    if (!moThemeViewModel.CheckForDuplicateThemeName())
                    {
                        valid = false;
                        nonNullRule.ErrorMessage = Properties.Resource.DuplicateThemeName;
                        this.MarkInvalid(tbThemeName, nonNullRule, false);
                    }
            }

            nonNullRule.ErrorMessage = Properties.Resource.EnterResolutionHeight;
            if (!nonNullRule.Validate(moThemeViewModel.ResolutionHeight, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbResolutionHeight, nonNullRule, false);
            }

            nonNullRule.ErrorMessage = Properties.Resource.EnterResolutionWidth;
            if (!nonNullRule.Validate(moThemeViewModel.ResolutionWidth, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbResolutionWidth, nonNullRule, false);
            }
            /* Validatinng is Number */

            nanRuleHeight.ErrorMessage = Properties.Resource.HeightIsNaN;
            // A non-numeric height returns at once, skipping the width number check and both
            // negative checks. Example: height "abc" with width "-5" flags only the height box.
            if (!nanRuleHeight.Validate(moThemeViewModel.ResolutionHeight, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbResolutionHeight, nanRuleHeight, false);
                return valid;
            }

            nanRuleWidth.ErrorMessage = Properties.Resource.WidthIsNan;
            if (!nanRuleWidth.Validate(moThemeViewModel.ResolutionWidth, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbResolutionWidth, nanRuleWidth, false);
                return valid;
            }

            /* Validating Is it a Negative Number */
            negativeRuleHeight.ErrorMessage = Properties.Resource.HeightIsNegative;
            // Reached only when both values passed the number check, so the negative checks always
            // see numeric text.
            if (!negativeRuleHeight.Validate(moThemeViewModel.ResolutionHeight, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbResolutionHeight, negativeRuleHeight, false);
            }

            negativeRuleWidth.ErrorMessage = Properties.Resource.WidthIsNegative;
            if (!negativeRuleHeight.Validate(moThemeViewModel.ResolutionWidth, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbResolutionWidth, negativeRuleWidth, false);
            }

            return valid;
        }

        #endregion

        /// <summary>
        /// DataContext must already hold a ThemeViewModel when the window loads, or the cast fails.
        /// </summary>
        private void OnThemeFormLoaded(object sender, RoutedEventArgs e)
        {
            moThemeViewModel = (ThemeViewModel)DataContext;
            tbThemeName.Focus();
        }

        private void OnThemeFormClosing(object sender, CancelEventArgs e)
        {
            // && binds tighter than ||, so this prompts when DialogResult is false, or when it was
            // never set and the layout is dirty. A DialogResult of true closes without asking.
            // Example: closing an unchanged theme from the title bar leaves DialogResult null and
            // IsLayoutDirty false, so the window closes without a question.
            if (this.DialogResult == false || !this.DialogResult.HasValue && moThemeViewModel.IsLayoutDirty)
            {
                // Yes lets the close go ahead; no sets Cancel and keeps the window open.
                if (moThemeViewModel.MessageService.ShowYesNoQuestion(this, Properties.Resource.OnThemeClose))
                {
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                e.Cancel = false;
            }

        }

    }
}
