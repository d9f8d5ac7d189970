/*
 * Describes a CobraNet device read through the DSP MIB. It has two transmitters and creates no
 * receivers here. It recognises the hardware by either of two manufacturer and product pairs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices
{
    public class InboxX2 : CobranetDevice<CobranetDspMib>
    {
        public const int ManufacturerID = 22;
        public const int ManufacturerID2 = 28;
        public const int ProductID = 11;
        public const int ProductID2 = 127;

        public InboxX2()
        {
            var transmitters = new List<SnmpCobranetTransmitter>();

            // Builds transmitters numbered 1 and 2, then replaces the base transmitter list with
            // them.
            for (var i = 0; i < 2; i++)
            {
                transmitters.Add(new SnmpCobranetTransmitter(this, i + 1));
            }

            this.transmitters = transmitters;
        }

        /// <inheritdoc />
        public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;

        /// <inheritdoc />
        public override Task<DeviceVersion> GetVersionAsync()
        {
            return Task.FromResult(Version);
        }

        /// <inheritdoc />
        public override async Task<bool> VerifyDeviceTypeAsync()
        {
            var mfg = (int)await Mib.ManufacturerID.GetAsync().ConfigureAwait(false);
            var prod = (int)await Mib.ProductID.GetAsync().ConfigureAwait(false);

            // The pairs cannot be mixed: manufacturer 22 passes only with product 11, and
            // manufacturer 28 only with product 127, so 22 with 127 fails.
            return ((mfg == ManufacturerID) && prod == ProductID) || (mfg == ManufacturerID2 && prod == ProductID2);
        }

    }
}
