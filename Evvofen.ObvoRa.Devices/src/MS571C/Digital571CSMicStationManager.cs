/*
 * Describes the I24 device-manager object of the mic station as a set of typed properties, each
 * tagged with a MemberID and created by name through InstantiateProperty or
 * InstantiateReadOnlyProperty. MS571CObjects uses it as the type argument of its object set, and
 * MS571C reads BackupAnnounceEnable, CobranetMac and VerticalScreen by these names through
 * ObjectSet.DeviceManager. The leading zeros in the member numbers are plain decimal in C#, so
 * 00003 is 3 and 0019 is 19.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;

namespace Evvofen.ObvoRa.Devices.MS571C
{
    public class Digital571CSMicStationManager : DigitalMicStationManager
    {
        public override ClassIDs ID
        {
            get
            {
                return ClassIDs.Digital550MicStationManager;
            }
        }

        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UWORD> BacklightTimer
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.UWORD>("BacklightTimer");
            }
        }
        [MemberID(4, 00003, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> CurrentBacklightState
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>("CurrentBacklightState");
            }
        }
        [MemberID(4, 00004, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> BackupAnnounceEnable
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>("BackupAnnounceEnable");
            }
        }
        [MemberID(4, 00005, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.evvofenBitSet> CobranetMac
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.evvofenBitSet>("CobranetMac");
            }
        }
        /// <summary>
        /// Read-only, so the station can only query it; MS571C.GetIsHorizontalAsync caches its
        /// inverse.
        /// </summary>
        [MemberID(4, 0019, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> VerticalScreen
        {
            get
            {
                return InstantiateReadOnlyProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>("VerticalScreen");
            }
        }
    }
}
