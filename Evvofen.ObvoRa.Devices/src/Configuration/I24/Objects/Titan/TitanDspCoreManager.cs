/*
 * Adds four callable methods to the DSP manager, each bound to a member ID that is flagged as a
 * method under first ID 4.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24.Types;


namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class TitanDspCoreManager : DspManager
    {
        #region Methods

        /// <summary>
        /// Reset sits at method index 0 and the three sensor reports at 104 to 106;
        /// TitanSubunitMonitor binds the same method types at the same indices under first ID 3.
        /// </summary>
        [MemberID(4, 0, MemberID.MemberTypes.Method)]
        public ResetCanBus ResetCanBusMethod => InstantiateMethod<ResetCanBus>();
        [MemberID(4, 104, MemberID.MemberTypes.Method)]
        public VoltageSensorReport VoltageSensorReportMethod => InstantiateMethod<VoltageSensorReport>();
        [MemberID(4, 105, MemberID.MemberTypes.Method)]
        public LogicSensorReport LogicSensorReportMethod => InstantiateMethod<LogicSensorReport>();
        [MemberID(4, 106, MemberID.MemberTypes.Method)]
        public NoiseSensorReport NoiseSensorReportMethod => InstantiateMethod<NoiseSensorReport>();

        #endregion
    }
}
