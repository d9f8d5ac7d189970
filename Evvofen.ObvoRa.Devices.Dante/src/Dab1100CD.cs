/*
 * Models a CobraNet device over the CobranetMib with eight SNMP receivers and four SNMP
 * transmitters, built once in the constructor. The version comes from the Version property without
 * any device query, and the type check returns false. Making settings permanent first enables
 * persistence and then acknowledges it, awaiting each step in turn.
 */
namespace Evvofen.ObvoRa.Devices.Dante
{
    using Flurl;
    using Evvofen.ObvoRa.Devices.Abstract;
    using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
    using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
    using Evvofen.ObvoRa.Devices.Generic;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class Dab1100CD : CobranetDevice<CobranetMib>
    {
        public Dab1100CD()
        {
            // Channels are numbered 1 to 8 rather than from 0, and each receiver is given this
            // device as its owner.
            this.receivers = new List<SnmpCobranetReceiver>(new[] {
                new SnmpCobranetReceiver(this, 1), new SnmpCobranetReceiver(this, 2),
                new SnmpCobranetReceiver(this, 3), new SnmpCobranetReceiver(this, 4),
                new SnmpCobranetReceiver(this, 5), new SnmpCobranetReceiver(this, 6),
                new SnmpCobranetReceiver(this, 7), new SnmpCobranetReceiver(this, 8)
            });

            this.transmitters = new List<SnmpCobranetTransmitter>(new[] {
                new SnmpCobranetTransmitter(this, 1), new SnmpCobranetTransmitter(this, 2),
                new SnmpCobranetTransmitter(this, 3), new SnmpCobranetTransmitter(this, 4)
            });
        }

        /// <summary>
        /// Wraps the current Version value in an already-completed task, so there is no network
        /// round trip.
        /// </summary>
        public override Task<DeviceVersion> GetVersionAsync() => Task.FromResult(this.Version);

        /// <summary>
        /// Returns false unconditionally, so a device-type check never confirms this model.
        /// </summary>
        public override Task<bool> VerifyDeviceTypeAsync() => Task.FromResult(false);

        public override CobranetModule CobranetModule => CobranetModule.Dab1100;

        public override async Task MakePermanentAsync()
        {
            // Persistence is switched on before the acknowledge is sent; the second call waits
            // until the first has finished.
            await this.SetPersistEnableAsync(true).ConfigureAwait(false);
            await this.SetPersistAcknowledgeAsync().ConfigureAwait(false);
        }
    }
}
