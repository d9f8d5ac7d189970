/*
 * Defines one-byte header codes for echo, write, read and acknowledge messages.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Types
{
    public enum AccHeader : byte
    {
        ACC_HEADER_ECHO = 0x01,
        ACC_HEADER_WRITE = 0x10,
        ACC_HEADER_READ = 0x11,
        ACC_HEADER_ACK = 0x20
    }
}
