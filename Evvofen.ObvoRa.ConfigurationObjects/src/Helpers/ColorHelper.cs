using System;
using System.Windows.Media;

namespace Evvofen.ObvoRa.ConfigurationObjects.Helpers
{
    /// <summary>Colour conversions the view models use.</summary>
    public static class ColorHelper
    {
        /// <summary>
        /// An opaque colour from hue (degrees; any value, taken modulo 360, so -30 is 330),
        /// saturation and value (0 to 1).
        /// </summary>
        public static Color HsvToRgb(double hue, double saturation, double value)
        {
            hue = ((hue % 360) + 360) % 360;
            double c = value * saturation;
            double x = c * (1 - Math.Abs((hue / 60) % 2 - 1));
            double m = value - c;
            double r, g, b;
            if (hue < 60) { r = c; g = x; b = 0; }
            else if (hue < 120) { r = x; g = c; b = 0; }
            else if (hue < 180) { r = 0; g = c; b = x; }
            else if (hue < 240) { r = 0; g = x; b = c; }
            else if (hue < 300) { r = x; g = 0; b = c; }
            else { r = c; g = 0; b = x; }
            return Color.FromRgb(ToByte(r + m), ToByte(g + m), ToByte(b + m));
        }

        private static byte ToByte(double channel) => (byte)Math.Round(channel * 255);
    }
}
