using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;

namespace Evvofen.ObvoRa.Devices.TitanSubunits
{
    /// <summary>
    /// Objects every bridge keeps for tracking its subunits and their report actions. They are
    /// registered by their fixed handles.
    /// </summary>
    public class TitanBridgeObjects<TDeviceManager> : Configuration.I24.I24ObjectSet<TDeviceManager>
        where TDeviceManager : DeviceManager, new()
    {
        /// <summary>
        /// A set of subunit monitors that keep track of the subunits connected to the titan bridge and 
        /// can be used to check the status of and verify subunits
        /// </summary>
        public SubunitMonitor SubunitMonitor { get; } = new SubunitMonitor(0x0000FFE6);

        /// <summary>
        /// A table that assigns event-driven report action items to I24 objects on subunits
        /// </summary>
        public ReportActionTable ReportActionTable { get; } = new ReportActionTable(0x0000FFE7);

        public TitanBridgeObjects()
        {
            Objects.Add(SubunitMonitor.Handle, SubunitMonitor);
            Objects.Add(ReportActionTable.Handle, ReportActionTable);
        }
    }
}
