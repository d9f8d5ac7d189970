using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528
{
    /// <summary>
    /// The MS528's 256 colour numbers. The first commit lacks the device's palette table: each
    /// number is read as an 8-bit RGB 3-3-2 colour (bits 7-5 red, 4-2 green, 1-0 blue), the usual
    /// encoding of 8-bit panel colours, until the real table is known.
    /// </summary>
    public static class Mic528Colors
    {
        public static readonly List<Mic528ColorRecord> EVVOFENColorList =
            Enumerable.Range(0, 256).Select(i => new Mic528ColorRecord { EVVOFENColor = i, RealColor = ToColor(i) }).ToList();

        private static Color ToColor(int number)
        {
            byte red = (byte)(((number >> 5) & 0x07) * 255 / 7);
            byte green = (byte)(((number >> 2) & 0x07) * 255 / 7);
            byte blue = (byte)((number & 0x03) * 255 / 3);
            return Color.FromRgb(red, green, blue);
        }

        /// <summary>The record of a colour number; null outside 0-255.</summary>
        public static Mic528ColorRecord GetColor(int number)
        {
            return number >= 0 && number < EVVOFENColorList.Count ? EVVOFENColorList[number] : null;
        }
    }
}
