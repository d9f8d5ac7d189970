/*
 * Status change for a device whose routing was initialized, carrying its receiver names and its
 * transmit channels as full objects. It is tagged DanteStatusType.DeviceInitialized. The event
 * form, DanteRoutingDeviceInitializedEventArgs, holds transmitters as plain name strings, so
 * converting from this type means taking each channel's Name.
 */
using System.Collections.Generic;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDeviceRoutingInitialized : DanteStatusChanged {
        public string DeviceName { get; set; }
        public List<string> ReceiverNames { get; set; }
        public List<DanteTransmitChannel> TransmitChannels { get; set; }

        public DanteDeviceRoutingInitialized(string deviceName, List<string> receiverNames, List<DanteTransmitChannel> transmitChannels) : base(DanteStatusType.DeviceInitialized) {
            DeviceName = deviceName;
            ReceiverNames = receiverNames;
            TransmitChannels = transmitChannels;
        }
    }
}
