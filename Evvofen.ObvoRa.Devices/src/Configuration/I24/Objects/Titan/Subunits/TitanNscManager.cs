/*
 * Extends TitanLvioManager with properties numbered 5,0 to 5,5 and one event. SensorData and
 * SensorReferenceActive come from InstantiateReadOnlyProperty, and the other properties come from
 * InstantiateProperty. The event is obtained through InstantiateEvent. This class declares no
 * constructor or ID override of its own.
 */
using Evvofen.Garrinor.I24.Types;
using Evvofen.ObvoRa.Devices.Configuration.I24.Events;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits
{
    public class TitanNscManager: TitanLvioManager
    {
        [MemberID(5, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> SensorData
        {
            get { return InstantiateReadOnlyProperty<evvofenNumberList>(); }
        }


        [MemberID(5, 1, MemberID.MemberTypes.Property)]
        public I24Property<aesOBJECT_ADDR> SensorReportDest
        {
            get { return InstantiateProperty<aesOBJECT_ADDR>(); }
        }

        [MemberID(5, 2, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> SensorReportWindow
        {
            get { return InstantiateProperty<evvofenDB2>(); }
        }

        [MemberID(5, 3, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<BOOLEAN> SensorReferenceActive
        {
            get { return InstantiateReadOnlyProperty<BOOLEAN>(); }
        }

        /// <summary>
        /// SplConversionFactor and SplConversionOffset both use the evvofenDB2 type, as
        /// SensorReportWindow does.
        /// </summary>
        [MemberID(5, 4, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> SplConversionFactor
        {
            get { return InstantiateProperty<evvofenDB2>(); }
        }

        [MemberID(5, 5, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> SplConversionOffset
        {
            get { return InstantiateProperty<evvofenDB2>(); }
        }

        /// <summary>
        /// The event shares the numbers 5,2 with SensorReportWindow; only the MemberTypes value,
        /// Event rather than Property, tells the two apart.
        /// </summary>
        [MemberID(5, 2, MemberID.MemberTypes.Event)]
		public NoiseSensorReportEvent NoiseSensorReportEvent
		{
			get { return InstantiateEvent<NoiseSensorReportEvent>(); }
		}
	}
}
