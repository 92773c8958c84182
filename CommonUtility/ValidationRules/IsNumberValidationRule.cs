/*
 * Passes null or empty input; any other input passes only if its text parses as an int, and
 * otherwise ErrorMessage is reported.
 */
using System.Globalization;
using System.Windows.Controls;

namespace CommonUtility.ValidationRules
{
    /// <summary>
    /// 数字校验
    /// </summary>
    public class IsNumberValidationRule : GarbeRel.CommonUtility.ValidationRules.BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string s = (value ?? string.Empty).ToString();

            if (!string.IsNullOrEmpty(s))
            {
                // "-3" passes, while "abc" fails, and so does "3000000000" because it lies outside
                // int range.
                return new ValidationResult(int.TryParse(s, out int tmp), ErrorMessage);
            }


            return new ValidationResult(true, null);
        }
    }
}
