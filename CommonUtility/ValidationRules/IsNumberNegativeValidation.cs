/*
 * Passes null or empty input; any other input passes only if its text parses as an int that is
 * zero or greater, and otherwise ErrorMessage is reported.
 */
using System.Globalization;
using System.Windows.Controls;

namespace CommonUtility.ValidationRules
{
    /// <summary>
    /// 数字校验
    /// </summary>
    public class IsNumberNegativeValidation : GarbeRel.CommonUtility.ValidationRules.BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string s = (value ?? string.Empty).ToString();

            if (!string.IsNullOrEmpty(s))
            {
                int tmp;
                // "5" and "0" pass and "-3" fails; "1.5" and numbers beyond int range fail because
                // TryParse returns false.
                return new ValidationResult(int.TryParse(s, out tmp) && !(tmp < 0), ErrorMessage);
            }


            return new ValidationResult(true, null);
        }
    }
}
