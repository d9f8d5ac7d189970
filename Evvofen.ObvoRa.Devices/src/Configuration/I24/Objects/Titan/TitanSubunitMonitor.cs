/*
 * Adds a report action table ID, a logic output record byte array and three methods to the subunit
 * monitor, all under first ID 3.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class TitanSubunitMonitor : SubunitMonitor
    {
        public TitanSubunitMonitor(ushort handle)
            : base(handle)
        {
        }

        [MemberID(3, 0)]
        public I24Property<UBYTE> ReportActionTableID => InstantiateProperty<UBYTE>();
        [MemberID(3, 1)]
        public I24Property<evvofenByteArray> LogicOutRecordStatus => InstantiateProperty<evvofenByteArray>();

        /// <summary>
        /// Property (3,0) and method (3,0) share a pair and differ only by MemberTypes.Method; the
        /// method indices 0, 104 and 105 match TitanDspCoreManager's.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Method)]
        public ResetCanBus ResetCanBusMethod => InstantiateMethod<ResetCanBus>();
        [MemberID(3, 104, MemberID.MemberTypes.Method)]
        public VoltageSensorReport VoltageSensorReportMethod => InstantiateMethod<VoltageSensorReport>();
        [MemberID(3, 105, MemberID.MemberTypes.Method)]
        public LogicSensorReport LogicSensorReportMethod => InstantiateMethod<LogicSensorReport>();
    }

}
