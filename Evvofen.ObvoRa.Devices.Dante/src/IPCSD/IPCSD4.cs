/*
 * IPCSDx device with a typed GPIO mask. GpioStates names eight single-bit flags, and SetGpioAsync
 * casts a combination of them to uint for the base call.
 */
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.IPCSD
{
    public class IPCSD4 : IPCSDx
    {
        [Flags]
        public enum GpioStates : uint
        {
            Ready    = 0x00000001,
            Busy     = 0x00000002,
            Beeper   = 0x00000004,
            PushToTalk = 0x00000008,
            ButtonA  = 0x00000010,
            ButtonB  = 0x00000020,
            ButtonC  = 0x00000040,
            ButtonD  = 0x00000080
        }

        public IPCSD4(string danteServicePath, string danteName)
            : base(danteServicePath, danteName)
        {
        }

        /// <summary>
        /// Only the mask is typed; value stays a raw uint. For example, Ready | Busy is sent as
        /// mask 3.
        /// </summary>
        public Task SetGpioAsync(GpioStates mask, uint value)
            => base.SetGpioAsync((uint)mask, value);
    }
}
