using System.Globalization;
using System.Windows.Controls;

namespace GarbeRel.CommonUtility.ValidationRules
{
    /// <summary>
    /// Base of the form rules: carries the message shown when the rule fails. The base rule
    /// itself accepts every value.
    /// </summary>
    public class BaseValidationRule : ValidationRule
    {
        public string ErrorMessage { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return new ValidationResult(true, null);
        }
    }
}
