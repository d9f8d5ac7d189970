using System.Windows.Controls;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration
{
    /// <summary>
    /// The slider that sets a level (missing from the first commit; its callers only place it,
    /// hide it and read its Tag).
    /// </summary>
    public class LevelSlider : Slider
    {
    }
}
