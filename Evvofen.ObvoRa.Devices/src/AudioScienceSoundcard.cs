/*
 * Models a CobraNet soundcard built on the base CobranetDevice over the generic CobranetMib. The
 * constructor fixes its channel layout at eight receivers and four transmitters.
 * VerifyDeviceTypeAsync checks that a reachable device matches by reading its manufacturer and
 * product identifiers through the MIB. Version and module type are answered locally, without
 * querying the device.
 */
using System.Threading.Tasks;

using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices
{
    public class AudioScienceSoundcard : Abstract.CobranetDevice<CobranetMib>, IDevice
    {
        /// <summary>
        /// Compared against the manufacturer identifier read from the device; the four product
        /// constants below are the accepted product identifiers, and any one of them passes.
        /// </summary>
        public const int ManufacturerID = 27;
        public const int ProductID5408 = 5408;
        public const int ProductID5308 = 5308;
        public const int ProductID5416 = 5416;
        public const int ProductID5316 = 5316;

        public AudioScienceSoundcard()
        {
            // Each receiver is given this device and its one-based number, 1 to 8; the list is
            // assigned to the base class field.
            receivers = new System.Collections.Generic.List<Configuration.Cobranet.SnmpCobranetReceiver>(new[]
                                                                    {
                                                                        new Configuration.Cobranet.SnmpCobranetReceiver(this, 1),
                                                                        new Configuration.Cobranet.SnmpCobranetReceiver(this, 2),
                                                                        new Configuration.Cobranet.SnmpCobranetReceiver(this, 3),
                                                                        new Configuration.Cobranet.SnmpCobranetReceiver(this, 4),
                                                                        new Configuration.Cobranet.SnmpCobranetReceiver(this, 5),
                                                                        new Configuration.Cobranet.SnmpCobranetReceiver(this, 6),
                                                                        new Configuration.Cobranet.SnmpCobranetReceiver(this, 7),
                                                                        new Configuration.Cobranet.SnmpCobranetReceiver(this, 8)                                                                    });

            // Four transmitters are numbered 1 to 4 in the same way.
            transmitters = new System.Collections.Generic.List<Configuration.Cobranet.SnmpCobranetTransmitter>(new[]
                                                                      {
                                                                          new Configuration.Cobranet.SnmpCobranetTransmitter(this, 1),
                                                                          new Configuration.Cobranet.SnmpCobranetTransmitter(this, 2),
                                                                          new Configuration.Cobranet.SnmpCobranetTransmitter(this, 3),
                                                                          new Configuration.Cobranet.SnmpCobranetTransmitter(this, 4)
                                                                      });
        }

        /// <inheritdoc />
        public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;

        /// <inheritdoc />
        public override async Task<bool> VerifyDeviceTypeAsync()
        {
            // The two reads are awaited one after the other, and each boxed result is cast to int,
            // so a value of another type makes the cast throw rather than return false.
            var mfgid = (int)await Mib.ManufacturerID.GetAsync().ConfigureAwait(false);
            var prodid = (int)await Mib.ProductID.GetAsync().ConfigureAwait(false);

            // True only when the manufacturer matches and the product is one of the four listed.
            // For example, manufacturer 27 with product 5316 passes, while a listed product under
            // any other manufacturer fails.
            return mfgid == ManufacturerID && (prodid == ProductID5408 || prodid == ProductID5308 || prodid == ProductID5316 || prodid == ProductID5416);
        }

        /// <inheritdoc />
        public override Task<DeviceVersion> GetVersionAsync()
        {
            // Returns the cached Version property as a completed task; nothing is read from the
            // device here.
            return Task.FromResult(Version);
        }

    }
}
