/*
 * Builds the object set of the mic station. The typed device manager comes from the generic
 * argument, and the constructor registers four further objects in Objects, each keyed by its own
 * Handle. The IO connector and the query manager use handles 60000 and 60100, and the two SigmaDSP
 * gain objects use 104 and 105. MS571IOConnector describes the connector object as typed LED,
 * beeper, alarm, fault, switch and gain properties in member group 2.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;

namespace Evvofen.ObvoRa.Devices.MS571C
{
    public class MS571CObjects : I24ObjectSet<Digital571CSMicStationManager>
    {
        /// <summary>
        /// The field initializers run before the constructor body, so each object exists when it is
        /// added below; assigning a new object to one of these fields later does not change the
        /// entry already in Objects.
        /// </summary>
        public MS571IOConnector IOConnector = new MS571IOConnector(60000);
        public Digital571CSQueryManager QueryManager = new Digital571CSQueryManager(60100);
        public SigmaDspStandardGain AuxOutGain = new SigmaDspStandardGain(104);
        public SigmaDspStandardGain AuxInGain = new SigmaDspStandardGain(105);

        public MS571CObjects()
        {
            Objects.Add(IOConnector.Handle, IOConnector);
            Objects.Add(AuxOutGain.Handle, AuxOutGain);
            Objects.Add(AuxInGain.Handle, AuxInGain);
            Objects.Add(QueryManager.Handle, QueryManager);
        }
    }

    public class MS571IOConnector : ComplexObject
    {
        /// <summary>
        /// Only the handle is passed on; MS571CObjects gives this connector 60000.
        /// </summary>
        public MS571IOConnector(ushort handle) : base(handle)
        {

        }

        public override ClassIDs ID
        {
            get
            {
                return ClassIDs.CS550Connector;
            }
        }

        /// <summary>
        /// The member numbers jump from 4 to 8, so 5 to 7 have no property here. Leading zeros such
        /// as 002 or 0010 are ordinary decimal, giving 2 and 10.
        /// </summary>
        [MemberID(2, 0, Configuration.I24.MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UBYTE> ReadyLedState
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.UBYTE>("ReadyLedState");
            }
        }
        [MemberID(2, 1, Configuration.I24.MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UBYTE> BusyLedState
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.UBYTE>("BusyLedState");
            }
        }
        [MemberID(2, 002, Configuration.I24.MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UBYTE> BeeperState
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.UBYTE>("BeeperState");
            }
        }
        [MemberID(2, 003, Configuration.I24.MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UBYTE> AlarmState
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.UBYTE>("AlarmState");
            }
        }
        [MemberID(2, 004, Configuration.I24.MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UBYTE> FaultState
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.UBYTE>("FaultState");
            }
        }
        [MemberID(2, 008, Configuration.I24.MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> UseMicSwitch
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>("UseMicSwitch");
            }
        }
        /// <summary>
        /// MicSwitchState and KeySwitchState can only be read, while UseMicSwitch beside them can
        /// also be set.
        /// </summary>
        [MemberID(2, 009, Configuration.I24.MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> MicSwitchState
        {
            get
            {
                return InstantiateReadOnlyProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>("MicSwitchState");
            }
        }
        [MemberID(2, 0010, Configuration.I24.MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> KeySwitchState
        {
            get
            {
                return InstantiateReadOnlyProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>("KeySwitchState");
            }
        }
        /// <summary>
        /// These two gains are properties of the connector object, separate from the AuxInGain and
        /// AuxOutGain objects that MS571CObjects registers under handles 105 and 104.
        /// </summary>
        [MemberID(2, 011, Configuration.I24.MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.evvofenDB1> AuxInputGain
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.evvofenDB1>("AuxInputGain");
            }
        }
        [MemberID(2, 012, Configuration.I24.MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.evvofenDB1> AuxOutputGain
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.evvofenDB1>("AuxOutputGain");
            }
        }
    }
}
