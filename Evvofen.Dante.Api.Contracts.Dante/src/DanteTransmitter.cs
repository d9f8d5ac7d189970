/*
 * Identifies a transmitting channel on a device by device name, channel name, IP and channel
 * number.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteTransmitter {
        public string DeviceName { get; set; }
        public string ChannelName { get; set; }
        public string Ip { get; set; }
        public int Channel { get; set; }

        /// <summary>
        /// Renders channel@device, the same way DanteReceiver does; for example, "Out1@Stage". Ip
        /// and Channel are omitted.
        /// </summary>
        public override string ToString() {
            return ChannelName + "@" + DeviceName;
        }
    }
}
