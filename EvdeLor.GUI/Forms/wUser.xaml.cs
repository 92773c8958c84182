/*
 * Backs the user edit window. It checks the names, the email, the username and both password
 * boxes, then links the password boxes to the UserViewModel. Because PasswordBox.Password cannot
 * be bound, the boxes are filled from UserModel.Password when loaded. The view model reads the
 * typed password back through its HarvestPassword event. Text boxes are flagged through WPF
 * binding validation, while password boxes get a red border and a tooltip instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Waf.Applications;
using System.Waf.Foundation;
using System.Waf.Applications.Services;
using EvdeLor.GUI.View.User;
using EvdeLor.GUI.ViewModel.User;
using MahApps.Metro.Controls;

namespace EvdeLor.GUI.Forms
{
    /// <summary>
    /// Interaction logic for wUser.xaml
    /// </summary>
    public partial class wUser : MetroWindow, IUserView
    {
        public UserViewModel moUserViewModel { get; set; }

        public wUser()
        {
            InitializeComponent();
        }

        #region --- Validation ---

        /// <summary>
        /// With pIsPassword false, marks the control's Text binding as the theme window does. With
        /// pIsPassword true, the red border goes on pbPassword or pbConfirmPassword depending on
        /// pIsConfirmPassword, while the tooltip goes on pTb, so callers pass the matching box.
        /// pCyrillic swaps in the symbols-not-allowed text; every call here passes false.
        /// </summary>
        private void MarkInvalid(Control pTb, GarbeRel.CommonUtility.ValidationRules.BaseValidationRule pRule, bool pIsPassword = false, bool pIsConfirmPassword = false, bool pCyrillic = false)
        {
            if (!pIsPassword)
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
            else
            {
                if (!pIsConfirmPassword)
                {
                    pbPassword.BorderBrush = Brushes.Red;
                    pbPassword.BorderThickness = new Thickness(1.5);
                }
                else
                {
                    pbConfirmPassword.BorderBrush = Brushes.Red;
                    pbConfirmPassword.BorderThickness = new Thickness(1.5);
                }

                ToolTip t = new ToolTip();
                if (pCyrillic)
                {
                    t.Content = Properties.Resource.SymbolsNotAllowed;
                }
                else
                {
                    t.Content = pRule.ErrorMessage;
                }
                pTb.ToolTip = t;
            }
        }

        /// <summary>
        /// Undoes the password marking. True resets pbPassword and false resets pbConfirmPassword,
        /// each to a light gray 0.75 border with no tooltip.
        /// </summary>
        private void ClearInvalid(bool pIsPassword)
        {
            if (pIsPassword)
            {
                pbPassword.BorderBrush = Brushes.LightGray;
                pbPassword.BorderThickness = new Thickness(0.75);
                pbPassword.ToolTip = null;
            }
            else
            {
                pbConfirmPassword.BorderBrush = Brushes.LightGray;
                pbConfirmPassword.BorderThickness = new Thickness(0.75);
                pbConfirmPassword.ToolTip = null;
            }
        }

        /// <summary>
        /// Keeps checking after a failure so all bad boxes are flagged together. Returns true only
        /// when every check passes.
        /// </summary>
        public bool ValidateData()
        {
            bool valid = true;
            GarbeRel.CommonUtility.ValidationRules.NotNullOrWhiteSpaceValidationRule nonNullRule = new GarbeRel.CommonUtility.ValidationRules.NotNullOrWhiteSpaceValidationRule();
            GarbeRel.CommonUtility.ValidationRules.NotNullOrWhiteSpaceValidationRule nonNullRulePwd = new GarbeRel.CommonUtility.ValidationRules.NotNullOrWhiteSpaceValidationRule();
            GarbeRel.CommonUtility.ValidationRules.EmailValidationRule emailRule = new GarbeRel.CommonUtility.ValidationRules.EmailValidationRule();

            /* Validating Null or Empty */

            nonNullRule.ErrorMessage = Properties.Resource.EnterFirstName;
            if (!nonNullRule.Validate(moUserViewModel.UserModel.FirstName, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbFirstName, nonNullRule, false, false, false);
            }

            nonNullRule.ErrorMessage = Properties.Resource.EnterLastName;
            if (!nonNullRule.Validate(moUserViewModel.UserModel.LastName, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbLastName, nonNullRule, false, false, false);
            }

            emailRule.ErrorMessage = Properties.Resource.EnterProperEmailAddress;
            nonNullRule.ErrorMessage = Properties.Resource.EnterEmailAddress;

            // Email format is tested only once the address is non-blank, so a blank address gets
            // the enter-email message rather than the format one.
            if (!nonNullRule.Validate(moUserViewModel.UserModel.EmailAddress, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbEmailAddress, nonNullRule, false, false, false);
            }
            else if (!emailRule.Validate(moUserViewModel.UserModel.EmailAddress, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbEmailAddress, emailRule, false, false, false);
            }

            nonNullRule.ErrorMessage = Properties.Resource.EnterUsername;
            if (!nonNullRule.Validate(moUserViewModel.UserModel.Username, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(tbUsername, nonNullRule, false, false, false);
            }
            else
            {
                    // As in the theme window, a false result from the view model means the
                    // username is already taken.
                    if (!moUserViewModel.CheckForDuplicateUsername())
                    {
                        valid = false;
                        nonNullRule.ErrorMessage = Properties.Resource.DuplicateUsername;
                        this.MarkInvalid(tbUsername, nonNullRule, false, false, false);
                    }
            }

            nonNullRule.ErrorMessage = Properties.Resource.EnterPassword;
            // The password boxes are read directly, since their text does not reach UserModel
            // through binding. A non-blank value clears any earlier red marking.
            if (!nonNullRule.Validate(pbPassword.Password, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(pbPassword, nonNullRule, true, false, false);
            }
            else
            {
                this.ClearInvalid(true);
            }

            nonNullRule.ErrorMessage = Properties.Resource.EnterConfirmPassword;
            if (!nonNullRule.Validate(pbConfirmPassword.Password, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                valid = false;
                this.MarkInvalid(pbConfirmPassword, nonNullRule, true, true, false);
            }
            else
            {
                this.ClearInvalid(false);
            }

            nonNullRulePwd.ErrorMessage = Properties.Resource.MisMatchPassword;
            // Runs after the blank checks, so its tooltip replaces the blank message. Example:
            // password "abc" with an empty confirm box first gets the enter-confirm message, then
            // the mismatch message here. nonNullRulePwd only carries the mismatch text and is
            // never used to validate.
            if (!pbConfirmPassword.Password.Equals(pbPassword.Password))
            {
                valid = false;
                this.MarkInvalid(pbConfirmPassword, nonNullRulePwd, true, true, false);
            }
            else if (nonNullRule.Validate(pbConfirmPassword.Password, System.Globalization.CultureInfo.CurrentCulture).IsValid)
            {
                // A blank confirm box keeps its missing-password error.
                this.ClearInvalid(false);
            }

            return valid;
        }

        #endregion

        /// <summary>
        /// Takes the view model and attaches a HarvestPassword handler that hands back pbPassword's
        /// current text. It then loads the stored password into the box and focuses the first name
        /// box.
        /// </summary>
        private void OnPasswordLoaded(object sender, RoutedEventArgs e)
        {
            moUserViewModel = (UserViewModel)DataContext;
            moUserViewModel.HarvestPassword += delegate(object sender1, HarvestPasswordEventArgs args)
            {
                args.Password = pbPassword.Password;
            };
            /* sets the password */
            pbPassword.Password = moUserViewModel.UserModel.Password;
            tbFirstName.Focus();
        }

        /// <summary>
        /// Also attaches a handler, which again returns pbPassword's text rather than the confirm
        /// box's. The confirm box starts with the same stored password, so an unchanged edit passes
        /// the match check.
        /// </summary>
        private void OnConfirmPasswordLoaded(object sender, RoutedEventArgs e)
        {
            moUserViewModel = (UserViewModel)DataContext;
            moUserViewModel.HarvestPassword += delegate(object sender1, HarvestPasswordEventArgs args)
            {
                args.Password = pbPassword.Password;
            };
            pbConfirmPassword.Password = moUserViewModel.UserModel.Password;
        }
    }
}
