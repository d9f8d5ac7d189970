/*
 * Adds no behaviour; only forwards the Dante service path to GenericDanteDevice.
 */
namespace Evvofen.ObvoRa.Devices.Dante
{
    using Evvofen.ObvoRa.Devices.Dante.Generic;

    public class Dab1100_DD : GenericDanteDevice
    {
        public Dab1100_DD(string danteServicePath) : base(danteServicePath)
        {
        }
    }
}
