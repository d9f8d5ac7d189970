/*
 * Event arguments for a device whose routing was initialized: its name, receiver names,
 * transmitter names and an opaque State. Both lists are stored as passed, so a null or shared list
 * reaches handlers unchanged. Unlike DanteDeviceRoutingInitialized, transmitters appear here only
 * as names.
 */
using System;
using System.Collections.Generic;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteRoutingDeviceInitializedEventArgs : EventArgs, IStateful {
        public string DeviceName { get; set; }
        public List<string> ReceiverNames { get; set; }
        public List<string> TransmitterNames { get; set; }
        public object State { get; set; }

        public DanteRoutingDeviceInitializedEventArgs(string deviceName, List<string> receiverNames, List<string> transmitterNames, object state) {
            DeviceName = deviceName;
            ReceiverNames = receiverNames;
            TransmitterNames = transmitterNames;
            State = state;
        }
    }
}
