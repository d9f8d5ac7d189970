/*
 * Public base for remote systems: system number, address and transmitter number. RemoteZoneGroup
 * points at one of these.
 */
using System.Net;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    public class RemoteSystem
    {
        #region Public Properties

        public int SystemNumber { get; set; }

        public IPAddress IPAddress { get; set; }

        public int CobranetTransmitter { get; set; }

        #endregion
    }
}
