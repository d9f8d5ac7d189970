/*
 * Asks for the connection status of one transceiver (object 0x1000, message 0x0022), packing mode
 * and number into a single byte.
 */
using Evvofen.Garrinor;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class ConnectionStatusRequest : GarrinorMessageBase<ConnectionStatusRequestResponse>
    {
        public enum TransceiverMode
        {
            Receiver=0,
            Transmitter=1
        }

        public ConnectionStatusRequest.TransceiverMode Mode { get; set; }

        public int TransceiverNumber { get; set; }

        /// <summary>
        /// Receivers are offset by 15 and transmitters sent as is, so receiver 3 gives 18 and
        /// transmitter 3 gives 3. A Mode outside the enum gives an empty payload.
        /// </summary>
        public override byte[] GetFields()
        {
            switch (Mode)
            {
                case TransceiverMode.Receiver:
                    return new byte[] { (byte)(TransceiverNumber + 15) };
                case TransceiverMode.Transmitter:
                    return new byte[] { (byte)(TransceiverNumber) };
                default:
                    return new byte[0];
            }
        }

        public override void SetFields(byte[] fields)
        {
            if (fields.Length >= 1)
            {
                // Any byte above 15 decodes as a receiver numbered 15 lower, so the round trip
                // holds for receivers from 1 and transmitters up to 15. An empty payload changes
                // nothing.
                Mode = (TransceiverMode)(fields[0] > 15 ? 0 : 1);
                TransceiverNumber = fields[0] > 15 ? fields[0] - 15 : fields[0];
            }
        }

        public override ushort ObjectID { get { return 0x1000; } }

        public override ushort MessageID { get { return 0x0022; } }

    }
}
