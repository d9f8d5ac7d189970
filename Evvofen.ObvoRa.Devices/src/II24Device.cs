/*
 * Full I24 device contract. It joins the device, destination and make-permanent contracts with
 * transport info, a DeviceManager and an object set.
 */
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.Garrinor.I24;

namespace Evvofen.ObvoRa.Devices
{
    public interface II24Device : IIednetDevice, II24Destination, IRequiresMakePermanent
    {
        #region Properties

        /// <summary>
        /// Redeclaring IP and Name as new settable members resolves the clash between IDevice and
        /// II24Destination, which both define them.
        /// </summary>
        new IPAddress IP   { get; set; }
        new string    Name { get; set; }

        #endregion

        #region Methods

        System.Threading.Tasks.Task GetTransportInfoAsync();

        #endregion

        #region Interface Level

        DeviceManager DeviceManager { get; }

        II24ObjectSet ObjectSet { get; }
        #endregion
    }
}
