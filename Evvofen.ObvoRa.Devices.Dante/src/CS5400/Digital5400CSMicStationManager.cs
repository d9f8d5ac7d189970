/*
 * Extends the digital mic station manager with backlight, backup-announce, Dante MAC and DHCP
 * members, each a writable I24 property tied to a MemberID attribute and resolved by name through
 * InstantiateProperty. CS5416 and IPCSDTouch read a DanteMacAddress through
 * ObjectSet.DeviceManager and turn its raw bytes into a hex string.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Dante.CS5400
{
    public class Digital5400CSMicStationManager : DigitalMicStationManager
    {
        public override ClassIDs ID => ClassIDs.DigitalDanteMicStationManager; // 318;


        [MemberID(4, 2, MemberID.MemberTypes.Instance)]
        public I24Property<UWORD> BacklightTimer => InstantiateProperty<UWORD>(nameof(BacklightTimer));


        [MemberID(4, 3, MemberID.MemberTypes.Instance)]
        public I24Property<BOOLEAN> CurrentBacklightState => InstantiateProperty<BOOLEAN>(nameof(CurrentBacklightState));
        [MemberID(4, 4, MemberID.MemberTypes.Instance)]
        public I24Property<BOOLEAN> BackupAnnounceEnable => InstantiateProperty<BOOLEAN>(nameof(BackupAnnounceEnable));


        /// <summary>
        /// The raw Data bytes of this bit set are what the stations format as the MAC.
        /// </summary>
        [MemberID(4, 5, MemberID.MemberTypes.Instance)]
        public I24Property<evvofenBitSet> DanteMacAddress => InstantiateProperty<evvofenBitSet>(nameof(DanteMacAddress));



        [MemberID(4, 17, MemberID.MemberTypes.Instance)]
        public I24Property<BOOLEAN> DhcpEnabled => InstantiateProperty<BOOLEAN>(nameof(DhcpEnabled));
    }
}
