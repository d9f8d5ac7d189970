/*
 * A device type that adds only a constant prefix and passes both constructor arguments unchanged
 * to GenericDanteDevice.
 */
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Generic
{
    public class NA1542D : GenericDanteDevice
    {
        public const string DantePrefix = "EVVOFEN1542";
        public NA1542D(string danteServicePath, string danteName) : base(danteServicePath, danteName)
        {
        }
    }
}
