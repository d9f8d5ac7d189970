using System.Windows.Media;

namespace Evvofen.GUI
{
    /// <summary>
    /// The GUI's primary label and control brushes (white labels and black control text are what
    /// the names say; the blue is Discover's Blue2).
    /// </summary>
    public static class Brushes
    {
        public static readonly SolidColorBrush PrimaryWhiteBrush = Freeze(new SolidColorBrush(Colors.White));

        public static readonly SolidColorBrush PrimaryBlackBrush = Freeze(new SolidColorBrush(Colors.Black));

        public static readonly SolidColorBrush PrimaryBlueBrush = Freeze(new SolidColorBrush(Color.FromArgb(0xFF, 0x1E, 0x88, 0xE5)));

        private static SolidColorBrush Freeze(SolidColorBrush brush)
        {
            brush.Freeze();
            return brush;
        }
    }
}
