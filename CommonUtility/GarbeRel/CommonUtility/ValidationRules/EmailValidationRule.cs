/*
 * Passes a value only if its trimmed text is exactly one bare e-mail address.
 */
using System.Globalization;
using System.Net.Mail;
using System.Windows.Controls;

namespace GarbeRel.CommonUtility.ValidationRules
{
    /// <summary>
    /// E-mail address validation
    /// </summary>
    public class EmailValidationRule : BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string s = (value ?? string.Empty).ToString().Trim();
            try
            {
                return new ValidationResult(s.Length > 0 && new MailAddress(s).Address == s, ErrorMessage);
            }
            catch (System.FormatException)
            {
                return new ValidationResult(false, ErrorMessage);
            }
        }
    }
}
