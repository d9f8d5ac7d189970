using System.Windows.Media;

namespace Evvofen.GUI
{
    /// <summary>
    /// The Evvofen.GUI theme colours the EQ views name (the GUI library's theme is not in the
    /// code; the blue is the app's Blue2, the light colour a pale tint of it).
    /// </summary>
    internal static class Colors
    {
        public static readonly Color PrimaryBlueColor = Color.FromArgb(0xFF, 0x1E, 0x88, 0xE5);

        public static readonly Color PrimaryLightColor = Color.FromArgb(0xFF, 0xBB, 0xDE, 0xFB);
    }

    /// <summary>
    /// Frozen brushes of the theme colours, as the EQ renderer uses them.
    /// </summary>
    internal static class Brushes
    {
        public static readonly SolidColorBrush PrimaryBlueBrush = Freeze(new SolidColorBrush(Colors.PrimaryBlueColor));

        public static readonly SolidColorBrush PrimaryWhiteBrush = Freeze(new SolidColorBrush(System.Windows.Media.Colors.White));

        private static SolidColorBrush Freeze(SolidColorBrush brush)
        {
            brush.Freeze();
            return brush;
        }
    }
}
