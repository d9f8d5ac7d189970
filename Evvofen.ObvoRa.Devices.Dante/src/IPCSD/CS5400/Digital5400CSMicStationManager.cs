/*
 * Extends the digital mic station manager, under class ID 0x013E, with five settable members in
 * group 4. They cover a 16-bit backlight timer, the backlight state, a backup announce flag, the
 * Dante MAC address held as a bit set, and DHCP enable.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Dante.IPCSD.CS5400
{
    public class Digital5400CSMicStationManager : DigitalMicStationManager
    {
        public override ClassIDs ID => (ClassIDs)0x013E;

        [MemberID(4, 2)]
        public I24Property<UWORD> BacklightTimer => InstantiateProperty<UWORD>();

        [MemberID(4, 3)]
        public I24Property<BOOLEAN> CurrentBacklightState => InstantiateProperty<BOOLEAN>();

        /// <summary>
        /// CS5416 reads and writes this member through ObjectSet.DeviceManager for its emergency
        /// page setting.
        /// </summary>
        [MemberID(4, 4)]
        public I24Property<BOOLEAN> BackupAnnounceEnable => InstantiateProperty<BOOLEAN>();

        /// <summary>
        /// CS5416 and IPCSDTouch read this member and format its Data bytes as hex.
        /// </summary>
        [MemberID(4, 5)]
        public I24Property<evvofenBitSet> DanteMacAddress => InstantiateProperty<evvofenBitSet>();

        [MemberID(4, 17)]
        public I24Property<BOOLEAN> DhcpEnabled => InstantiateProperty<BOOLEAN>();
    }
}
