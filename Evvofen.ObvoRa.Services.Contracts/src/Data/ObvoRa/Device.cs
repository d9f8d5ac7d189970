/*
 * Public base for hardware entries. A device can list several IP addresses, while its MAC address
 * is kept as a string.
 */
using System.Collections.Generic;
using System.Net;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    public class Device
    {
        #region Public Properties

        public List<IPAddress> IPAddress { get; set; }

        public string MACAddress { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
