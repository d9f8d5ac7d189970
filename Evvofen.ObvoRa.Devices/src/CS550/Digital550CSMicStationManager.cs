using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.CS550
{
    /// <summary>
    /// Adds members 4.2 to 4.5 on top of the base mic station manager.
    /// </summary>
    public class Digital550CSMicStationManager : DigitalMicStationManager
    {
        /// <summary>
        /// Gets the ID of this Class
        /// </summary>
        public override ClassIDs ID => ClassIDs.Digital550MicStationManager;

        /// <summary>
        /// Gets the BacklightTimer, reports a UWORD type
        /// </summary>
        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> BacklightTimer => InstantiateProperty<UWORD>();

        /// <summary>
        /// Gets the CurrentBacklightState, reports a BOOLEAN type
        /// </summary>
        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> CurrentBacklightState => InstantiateProperty<BOOLEAN>();

        /// <summary>
        /// Gets the BackupAnnounceEnable, reports a BOOLEAN type
        /// </summary>
        [MemberID(4, 4, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> BackupAnnounceEnable => InstantiateProperty<BOOLEAN>();

        /// <summary>
        /// Gets the CobranetProperty, reports a evvofenBitSet type
        /// </summary>
        [MemberID(4, 5, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBitSet> CobranetProperty => InstantiateProperty<evvofenBitSet>();
    }
}
