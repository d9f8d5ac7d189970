using System.Windows.Media;

namespace Evvofen.GUI
{
    /// <summary>
    /// The GUI's theme colours (the first commit lacks its theme; the blue is Discover's Blue2,
    /// the light colour a pale tint of it).
    /// </summary>
    public static class Colors
    {
        public static readonly Color PrimaryBlueColor = Color.FromArgb(0xFF, 0x1E, 0x88, 0xE5);

        public static readonly Color PrimaryLightColor = Color.FromArgb(0xFF, 0xBB, 0xDE, 0xFB);
    }

    /// <summary>
    /// The GUI's primary label and control brushes (white labels and black control text are what
    /// the names say).
    /// </summary>
    public static class Brushes
    {
        public static readonly SolidColorBrush PrimaryWhiteBrush = Freeze(new SolidColorBrush(System.Windows.Media.Colors.White));

        public static readonly SolidColorBrush PrimaryBlackBrush = Freeze(new SolidColorBrush(System.Windows.Media.Colors.Black));

        public static readonly SolidColorBrush PrimaryBlueBrush = Freeze(new SolidColorBrush(Colors.PrimaryBlueColor));

        private static SolidColorBrush Freeze(SolidColorBrush brush)
        {
            brush.Freeze();
            return brush;
        }
    }
}
