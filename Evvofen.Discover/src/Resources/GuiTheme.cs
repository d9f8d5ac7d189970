using System.Windows.Media;

namespace Evvofen.GUI
{
    /// <summary>
    /// The Evvofen.GUI theme colour the EQ band view names (the GUI library's theme is not in the
    /// code; a pale tint of the app's Blue2). Discover's own: Evvofen.ObvoRa.ConfigurationObjects reads Evvofen.GUI and
    /// System.Windows.Media side by side, so the GUI tools assembly holds no Colors class.
    /// </summary>
    internal static class Colors
    {
        public static readonly Color PrimaryLightColor = Color.FromArgb(0xFF, 0xBB, 0xDE, 0xFB);
    }
}
