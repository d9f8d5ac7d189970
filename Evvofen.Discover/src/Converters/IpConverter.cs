/*
 * Shows an IPAddress as text and parses text back into an IPAddress; a target type other than
 * string or IPAddress, a non-string input, or text that does not parse all give null.
 */
using System;
using System.Globalization;
using System.Net;
using System.Windows.Data;

namespace Evvofen.Discover.Converters
{
    public class IpConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string)) return (value as IPAddress)?.ToString();
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(IPAddress)) return null;

            if (!(value is string ip)) return null;
            return IPAddress.TryParse(ip, out var address) ? address : null;
        }
    }
}
