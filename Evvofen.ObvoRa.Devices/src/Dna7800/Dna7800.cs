using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices.Dna7800
{
    /// <summary>
    /// DNA7800 CobraNet amplifier, found by discovery as manufacturer 22, product 13. It is
    /// addressed through the common CobraNet MIB: name, location, addressing, persistence and its
    /// four receivers and transmitters. Its amplifier MIB, which Dna7800Channel reads, is not part
    /// of this code, so the device exposes no channels.
    /// </summary>
    public class Dna7800 : CobranetDevice<CobranetMib>
    {
        /// <summary>
        /// VerifyDeviceTypeAsync compares these with the values read from the unit.
        /// </summary>
        public const int ManufacturerID = 22;
        public const int ProductID = 13;

        public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;

        public Dna7800()
        {
            var tempReceivers = new List<SnmpCobranetReceiver>();
            for (int i = 0; i < 4; i++) tempReceivers.Add(new SnmpCobranetReceiver(this, i + 1));
            receivers = tempReceivers;
            var tempTransmitters = new List<SnmpCobranetTransmitter>();
            for (int i = 0; i < 4; i++) tempTransmitters.Add(new SnmpCobranetTransmitter(this, i + 1));
            transmitters = tempTransmitters;
        }

        public override Task<DeviceVersion> GetVersionAsync()
        {
            return Task.FromResult(Version);
        }

        public override async Task<bool> VerifyDeviceTypeAsync()
        {
            var mfgid = (int)await Mib.ManufacturerID.GetAsync().ConfigureAwait(false);
            var prodid = (int)await Mib.ProductID.GetAsync().ConfigureAwait(false);
            return mfgid == ManufacturerID && prodid == ProductID;
        }
    }
}
