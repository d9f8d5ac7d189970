/*
 * Names a device and the transmit channel names for a permanent multicast flow.
 */
using System.Collections.Generic;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class PermanentMulticastTransmitterFlow {
        public string DeviceName { get; set; }
        public List<string> ChannelNames { get; set; }
    }
}
