/*
 * Models a Cobranet device with eight SNMP transmitters numbered 1 to 8, identified by
 * manufacturer ID 3 and product ID 7.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices
{
    public class InboxR8 : CobranetDevice<CobranetMib>
    {
        public const int ManufacturerID = 3;
        public const int ProductID = 7;

        public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;

        public InboxR8()
        {
            List<SnmpCobranetTransmitter> newTransmitters = new List<SnmpCobranetTransmitter>();
            // Eight transmitters numbered i + 1, so 1 through 8; no receivers are assigned here.
            const int outputs = 8;

            for (int i = 0; i < outputs; i++)
            {
                newTransmitters.Add(new SnmpCobranetTransmitter(this, i + 1));
            }

            transmitters = newTransmitters;
        }

        /// <summary>
        /// This method returns the version information of the device.  Override this method to specialize as needed for
        /// other versions of firmware.
        /// </summary>
        public override Task<DeviceVersion> GetVersionAsync()
        {
            return Task.FromResult(Version);
        }

        public override async Task<bool> VerifyDeviceTypeAsync()
        {
            // Both IDs are read from the Mib and cast to int; a failed read or cast propagates as
            // an exception rather than a false result. For example, IDs 3 and 7 match, while 3 and
            // 8 do not.
            var mid = await Mib.ManufacturerID.GetAsync()
                               .ConfigureAwait(false);
            var mfgid = (int)mid;
            var pid = (int)await Mib.ProductID.GetAsync()
                                    .ConfigureAwait(false);
            return mfgid == ManufacturerID &&
                   pid == ProductID;
        }
    }
}
