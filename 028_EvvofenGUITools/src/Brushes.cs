using System.Windows.Media;

namespace Evvofen.GUI
{
    /// <summary>
    /// The GUI's primary label and control brushes (the first commit lacks its theme; white labels
    /// and black control text are what the names say).
    /// </summary>
    public static class Brushes
    {
        public static readonly SolidColorBrush PrimaryWhiteBrush = Freeze(new SolidColorBrush(Colors.White));

        public static readonly SolidColorBrush PrimaryBlackBrush = Freeze(new SolidColorBrush(Colors.Black));

        private static SolidColorBrush Freeze(SolidColorBrush brush)
        {
            brush.Freeze();
            return brush;
        }
    }
}
