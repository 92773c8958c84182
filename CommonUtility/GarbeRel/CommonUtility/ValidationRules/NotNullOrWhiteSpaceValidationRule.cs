/*
 * Fails a value that is null or whose text is empty or only whitespace, reporting the inherited
 * ErrorMessage, and passes any other value.
 */
using System.Globalization;
using System.Windows.Controls;

namespace GarbeRel.CommonUtility.ValidationRules
{
    /// <summary>
    /// 非空字符串验证
    /// </summary>
    public class NotNullOrWhiteSpaceValidationRule : BaseValidationRule
    {
        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // The check is done on value.ToString(), so a non-string value such as 0 passes while
            // "   " fails.
            if (value != null && !string.IsNullOrWhiteSpace(value.ToString()))
            {
                return new ValidationResult(true, null);
            }

            return new ValidationResult(false, ErrorMessage);
        }
    }
}
