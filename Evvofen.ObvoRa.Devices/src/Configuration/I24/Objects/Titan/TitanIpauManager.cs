/*
 * Extends the DSP core manager and keeps its four methods, adding amplifier members under first ID
 * 5 at indices 0 to 18 without gaps. Read-only members report amplifier, bridge, signal, fan and
 * backup status as bit sets, number lists, a string and a byte. Writable members set backup
 * behaviour, the fault temperature and its logic level, and the temperature conversion
 * coefficients.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24.Types;


namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class TitanIpauManager : TitanDspCoreManager
    {
        #region Properties

        /// <summary>
        /// Indices 0 to 3 are all read-only bit sets, so callers can read but not change the
        /// enable, bridge or signal indications.
        /// </summary>
        [MemberID(5, 0)]
        public ReadOnlyI24Property<evvofenBitSet> AmpEnable => InstantiateReadOnlyProperty<evvofenBitSet>();
        [MemberID(5, 1)]
        public ReadOnlyI24Property<evvofenBitSet> BridgeState => InstantiateReadOnlyProperty<evvofenBitSet>();
        [MemberID(5, 2)]
        public ReadOnlyI24Property<evvofenBitSet> SignalPresenceInd => InstantiateReadOnlyProperty<evvofenBitSet>();
        [MemberID(5, 3)]
        public ReadOnlyI24Property<evvofenBitSet> SignalClippingInd => InstantiateReadOnlyProperty<evvofenBitSet>();


        [MemberID(5, 4)]
        public I24Property<UBYTE> BackupMode => InstantiateProperty<UBYTE>();
        [MemberID(5, 5)]
        public I24Property<evvofenSEC> BackupSwitchingTime => InstantiateProperty<evvofenSEC>();
        [MemberID(5, 6)]
        public I24Property<UBYTE> CardInBackup => InstantiateProperty<UBYTE>();
        [MemberID(5, 7)]
        public I24Property<BOOLEAN> BackupAmpPower => InstantiateProperty<BOOLEAN>();
        /// <summary>
        /// AmpFaultTemperature is a signed word, so negative values can be represented, unlike the
        /// unsigned byte settings around it.
        /// </summary>
        [MemberID(5, 8)]
        public I24Property<SWORD> AmpFaultTemperature => InstantiateProperty<SWORD>();
        [MemberID(5, 9)]
        public ReadOnlyI24Property<STRING> BackupAmpModel => InstantiateReadOnlyProperty<STRING>();
        [MemberID(5, 10)]
        public ReadOnlyI24Property<evvofenBitSet> AmplifierStatus => InstantiateReadOnlyProperty<evvofenBitSet>();
        [MemberID(5, 11)]
        public ReadOnlyI24Property<evvofenNumberList> AmplifierTemperatures => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(5, 12)]
        public ReadOnlyI24Property<evvofenBitSet> FanStatus => InstantiateReadOnlyProperty<evvofenBitSet>();
        [MemberID(5, 13)]
        public ReadOnlyI24Property<evvofenNumberList> FanSpeed => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(5, 14)]
        public ReadOnlyI24Property<evvofenBitSet> OvertempGainAdj => InstantiateReadOnlyProperty<evvofenBitSet>();
        /// <summary>
        /// Offset and scale are separate writable coefficients at 15 and 16, independent of the
        /// read-only temperature list at 11.
        /// </summary>
        [MemberID(5, 15)]
        public I24Property<evvofenCOEFFICIENT> TempConversionOffset => InstantiateProperty<evvofenCOEFFICIENT>();
        [MemberID(5, 16)]
        public I24Property<evvofenCOEFFICIENT> TempConversionScale => InstantiateProperty<evvofenCOEFFICIENT>();
        [MemberID(5, 17)]
        public I24Property<UBYTE> AmpFaultLogicLevel => InstantiateProperty<UBYTE>();
        [MemberID(5, 18)]
        public ReadOnlyI24Property<UBYTE> BackupState => InstantiateReadOnlyProperty<UBYTE>();
        #endregion
    }
}
