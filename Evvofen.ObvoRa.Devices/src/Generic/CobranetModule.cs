/*
 * Selects one of two CobraNet modules. CM1 is 0 and the default.
 */
namespace Evvofen.ObvoRa.Devices.Generic
{
    public enum CobranetModule
    {
        CM1 = 0,
        CM2 = 1
    }
}
