/*
 * An SNMP MIB for Dante devices with eight channels per bundle; Owner is null unless the owner is
 * an IDanteDevice.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using System;

namespace Evvofen.ObvoRa.Devices.Dante.Configuration.Mibs
{
    public class DanteMib : SnmpMib
    {
        public const int ChannelsPerBundle = 8;

        /// <summary>
        /// Type of parent SnmpDevice
        /// </summary>
        new protected IDanteDevice Owner => base.Owner as IDanteDevice;



    }
}
