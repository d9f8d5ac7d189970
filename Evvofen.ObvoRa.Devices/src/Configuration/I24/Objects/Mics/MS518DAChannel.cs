/*
 * Models one channel of an audio input object, adding a channel number, an output enable flag and
 * an output gain to AudioObjectInput under first MemberID value 4.
 */
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics
{
    public class MS518DAChannel : AudioObjectInput
    {
        /// <summary>
        /// The handle goes straight to the AudioObjectInput constructor; this class keeps no state
        /// of its own.
        /// </summary>
        public MS518DAChannel(ushort handle) : base(handle) { }

        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UBYTE> ChannelNumber => InstantiateProperty<Evvofen.Garrinor.I24.Types.UBYTE>(nameof(ChannelNumber));

        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> OutputEnable => InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>(nameof(OutputEnable));

        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.evvofenDB1> OutputGain => InstantiateProperty<Evvofen.Garrinor.I24.Types.evvofenDB1>(nameof(OutputGain));
    }
}
