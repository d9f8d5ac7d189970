/*
 * Models the CS5416 mic station on the CS5400 object set and fills in the Dante MAC of its first
 * Dante module from the device manager.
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
    public class CS5416 : DanteI24MicStation<CS5400Objects>
    {
        public CS5416(string danteServicePath) : base(danteServicePath, 1)
        {
        }

        public override SystemTypes SystemTypeID => SystemTypes.CS5416;

        protected override async Task GetDanteMacsAsync()
        {
            var module = DanteModules.First();
            evvofenBitSet mac = await ObjectSet.DeviceManager.DanteMacAddress.GetAsync()
                .ConfigureAwait(false);
            // BitConverter yields dash-separated hex, so bytes 00 1D C1 become "00-1D-C1" and then
            // "001DC1".
            module.Mac = BitConverter.ToString((mac as I24DataType).Data).Replace("-", string.Empty);


        }
    }
}
