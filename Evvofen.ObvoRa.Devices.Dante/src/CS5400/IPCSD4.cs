/*
 * A GenericDanteDevice that also defines GpioStates, a flag set giving each state its own bit.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.CS5400
{
    public class IPCSD4 : GenericDanteDevice
    {
        /// <summary>
        /// Every member is a distinct single bit, so states combine by OR: Ready | Beeper is
        /// 0x0005.
        /// </summary>
        [System.Flags]
        public enum GpioStates : uint {

            Ready = 0x0001,
            Busy = 0x0002,
            Beeper = 0x0004,
            PushToTalk = 0x0008,
            ButtonA = 0x0010,
            ButtonB = 0x0020,
            ButtonC = 0x0040,
            ButtonD = 0x0080

        }

        public async Task SetGpioAsync(GpioStates mask, uint value)
        {
        }

        public IPCSD4(string danteServicePath, string danteName):base(danteServicePath, danteName) { 
        
        
        }
    }

}
