/*
 * A GenericDanteDevice addressed by service path and Dante name, with one Dante prefix constant.
 */
namespace Evvofen.ObvoRa.Devices.Dante.CS5400
{
    public class NA1581D : GenericDanteDevice
    {        
        public const string DantePrefix = "EVVOFEN1581";

        public NA1581D(string danteServicePath, string danteName) : base(danteServicePath, danteName)
        {
        }

        
    }

}
