/*
 * A GenericDanteDevice addressed by service path and Dante name that adds two public Dante prefix
 * constants.
 */
namespace Evvofen.ObvoRa.Devices.Dante.CS5400
{
    public class IPCSD1 : GenericDanteDevice
    {
        public const string DantePrefix = "IPCSDX";
        public const string DantePrefixEn = "CS540X";


        public IPCSD1(string danteServicePath, string danteName):base(danteServicePath,danteName) { 
        
        }

        

    }

}
