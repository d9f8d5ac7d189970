/*
 * Same shape as NA1542D with its own prefix: the constructor hands both strings straight to
 * GenericDanteDevice.
 */
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Generic
{
    public class NA1581D : GenericDanteDevice
    {
        public const string DantePrefix = "EVVOFEN1581";
        public NA1581D(string danteServicePath, string danteName) : base(danteServicePath, danteName)
        {
        }
    }
}
