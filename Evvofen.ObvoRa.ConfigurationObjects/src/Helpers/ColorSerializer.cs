using System.Globalization;
using System.Windows.Media;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// Colours as the model stores them: "#AARRGGBB" text.
    /// </summary>
    public static class ColorSerializer
    {
        public static string SerializeColor(Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Reads "#AARRGGBB", "#RRGGBB" or a colour name.
        /// </summary>
        public static Color DeserializeColor(string text)
        {
            return (Color)ColorConverter.ConvertFromString(text);
        }
    }
}
