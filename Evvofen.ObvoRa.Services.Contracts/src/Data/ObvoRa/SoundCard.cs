/*
 * Sound card entry with address, description and MAC. The MAC is a PhysicalAddress here, unlike
 * Device's string. The transmitter and receiver lists are private to this class.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class SoundCard
    {
        #region Public Properties

        public IPAddress IPAddress { get; set; }

        public string Description { get; set; }

        private List<Transceiver> Transmitters { get; set; }

        private List<Transceiver> Receivers { get; set; }

        public PhysicalAddress MACAddress { get; set; }

        #endregion

    }
}
