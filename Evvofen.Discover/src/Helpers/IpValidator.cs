/*
 * A WPF validation rule that accepts only strings IPAddress.TryParse can read, so IPv6 forms also
 * pass; null and non-string values are rejected.
 */
using System.Windows.Controls;
using System.Net;
using System.Globalization;

namespace Evvofen.Discover.Helpers
{
    public class IpValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!(value is string stringValue))
                return new ValidationResult(false, "Invalid IP Address");

            return IPAddress.TryParse(stringValue, out var _) ? ValidationResult.ValidResult : new ValidationResult(false, "Invalid IP Address.");
        }
    }
}
