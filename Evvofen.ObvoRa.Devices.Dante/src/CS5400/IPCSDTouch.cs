/*
 * Models the touch mic station on the CS5400 object set, reporting CS5500 as its system type and
 * taking its first Dante module's MAC from the device manager's DanteMacAddress.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Dante.Abstract;
using Evvofen.Garrinor.I24.Types;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.CS5400
{
    //Digital Mic Station w/Touch*
    public class IPCSDTouch : DanteI24MicStation<CS5400Objects>
    {
        public IPCSDTouch(string danteServicePath) : base(danteServicePath, 1)
        {
        }

        public override SystemTypes SystemTypeID => SystemTypes.CS5500; // 0x5410;

        protected override async Task GetDanteMacsAsync()
        {
            var module = DanteModules.First();
            evvofenBitSet mac = await ObjectSet.DeviceManager.DanteMacAddress.GetAsync()
                .ConfigureAwait(false);
            // The dashes from BitConverter are stripped, so bytes 0A 0B become "0A-0B" and then
            // "0A0B"; First throws if DanteModules is empty.
            module.Mac = BitConverter.ToString((mac as I24DataType).Data).Replace("-", string.Empty);


        }
    }
}
