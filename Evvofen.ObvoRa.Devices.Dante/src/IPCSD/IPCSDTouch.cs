/*
 * Mic station on the CS5400 object set that reports system type 21520. It reads the Dante MAC from
 * the device manager and stores it on the first Dante module as hex with no separators.
 */
using Evvofen.ObvoRa.Devices.Dante.Abstract;
using Evvofen.ObvoRa.Devices.Dante.IPCSD.CS5400;
using Evvofen.Garrinor.I24.Types;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.IPCSD
{
    public class IPCSDTouch : DanteI24MicStation<CS5400Objects>
    {
        public IPCSDTouch(string danteServicePath)
            : base(danteServicePath, 1)
        {
        }

        public override SystemTypes SystemTypeID => (SystemTypes)21520;


        protected override async Task GetDanteMacsAsync()
        {
            // Throws if DanteModules is empty.
            var dm = DanteModules.First();
            var mac = await ObjectSet.DeviceManager.DanteMacAddress.GetAsync().ConfigureAwait(false);
            dm.Mac = System.BitConverter.ToString(mac.Data).Replace("-", string.Empty);
        }
    }
}
