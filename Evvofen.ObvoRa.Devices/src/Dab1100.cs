/*
 * Models a Cobranet bridge with eight SNMP receivers and four SNMP transmitters, each bound to
 * this device and numbered from 1. Version reporting returns the Version already held, without
 * querying the device. Type verification always answers false. Making settings permanent is a
 * two-step sequence run in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// EVVOFEN_NET to Cobranet Bridge
    /// </summary>
    public class Dab1100 : CobranetDevice<CobranetMib>
    {
        public Dab1100()
        {
            // Channel indexes start at 1, not 0, so receiver 1 is the first entry of the list.
            receivers = new List<Configuration.Cobranet.SnmpCobranetReceiver>
            {
                new Configuration.Cobranet.SnmpCobranetReceiver(this, 1),
                new Configuration.Cobranet.SnmpCobranetReceiver(this, 2),
                new Configuration.Cobranet.SnmpCobranetReceiver(this, 3),
                new Configuration.Cobranet.SnmpCobranetReceiver(this, 4),
                new Configuration.Cobranet.SnmpCobranetReceiver(this, 5),
                new Configuration.Cobranet.SnmpCobranetReceiver(this, 6),
                new Configuration.Cobranet.SnmpCobranetReceiver(this, 7),
                new Configuration.Cobranet.SnmpCobranetReceiver(this, 8)
            };

            transmitters = new List<Configuration.Cobranet.SnmpCobranetTransmitter>
            {
                new Configuration.Cobranet.SnmpCobranetTransmitter(this, 1),
                new Configuration.Cobranet.SnmpCobranetTransmitter(this, 2),
                new Configuration.Cobranet.SnmpCobranetTransmitter(this, 3),
                new Configuration.Cobranet.SnmpCobranetTransmitter(this, 4)
            };
        }

        /// <summary>
        /// This method returns the version information of the device.  Override this method to specialize as needed for
        /// other versions of firmware.
        /// </summary>
        public override Task<DeviceVersion> GetVersionAsync()
        {
            // Returns the Version property as a completed task; nothing is read from the device
            // here.
            return Task.FromResult(Version);
        }

        public override Task<bool> VerifyDeviceTypeAsync()
        {
            // Always reports false, since nothing is queried from the device.
            return Task.FromResult(false);
        }

        public override CobranetModule CobranetModule { get; }

        public override async Task MakePermanentAsync()
        {
            // Persisting is enabled first and only then acknowledged. The second call waits for
            // the first to finish, and an exception from the first skips the acknowledgement.
            await SetPersistEnableAsync(true)
                .ConfigureAwait(false);
            await SetPersistAcknowledgeAsync()
                .ConfigureAwait(false);
        }
    }
}
