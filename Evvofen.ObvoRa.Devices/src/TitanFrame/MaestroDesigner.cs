using System;

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    /// <summary>
    /// Names the device type as the Maestro design tool shows it in its toolbox.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class MaestroDesignerAttribute : Attribute
    {
        public MaestroDesignerAttribute(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }
    }

    /// <summary>
    /// Design-time designer named by the Titan zone devices' Designer attribute. Nothing uses it at
    /// run time.
    /// </summary>
    public class TitanZoneDeviceDesigner
    {
    }
}
