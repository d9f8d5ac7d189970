/*
 * Manager for the MS571D object set. It has the same class ID 0x013E and the same group-4 members
 * as the CS5400 manager, plus a read-only VerticalScreen flag.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Dante.MS571D
{
    public class Digital571DCSMicStationManager : DigitalMicStationManager
    {
        public override ClassIDs ID => (ClassIDs)0x013E;

        [MemberID(4, 2)]
        public I24Property<UWORD> BacklightTimer => InstantiateProperty<UWORD>();

        [MemberID(4, 3)]
        public I24Property<BOOLEAN> CurrentBacklightState => InstantiateProperty<BOOLEAN>();

        [MemberID(4, 4)]
        public I24Property<BOOLEAN> BackupAnnounceEnable => InstantiateProperty<BOOLEAN>();

        [MemberID(4, 5)]
        public I24Property<evvofenBitSet> DanteMacAddress => InstantiateProperty<evvofenBitSet>();

        [MemberID(4, 17)]
        public I24Property<BOOLEAN> DhcpEnabled => InstantiateProperty<BOOLEAN>();

        /// <summary>
        /// The only member that the CS5400 manager lacks; member number 18 is skipped.
        /// </summary>
        [MemberID(4, 19)]
        public ReadOnlyI24Property<BOOLEAN> VerticalScreen => InstantiateReadOnlyProperty<BOOLEAN>();
    }
}
