/*
 * A GenericDanteDevice addressed by service path and Dante name, with one Dante prefix constant.
 */
namespace Evvofen.ObvoRa.Devices.Dante.CS5400
{
    public class NA1542D : GenericDanteDevice
    {
        public const string DantePrefix = "EVVOFEN1542";

        public NA1542D(string danteServicePath, string danteName) : base(danteServicePath, danteName)
        {
        }

        
    }

}
