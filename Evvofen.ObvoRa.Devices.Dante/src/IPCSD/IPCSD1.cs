/*
 * Concrete IPCSDx device that adds nothing beyond passing its arguments to the base.
 */
namespace Evvofen.ObvoRa.Devices.Dante.IPCSD
{
    public class IPCSD1 : IPCSDx
    {
        public IPCSD1(string danteServicePath, string danteName)
            : base(danteServicePath, danteName)
        {
        }
    }
}
