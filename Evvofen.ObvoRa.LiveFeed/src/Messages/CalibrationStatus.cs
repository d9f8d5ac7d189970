/*
 * Names calibration result codes as sparse hex values, with Coast at 0xff.
 */
namespace Evvofen.ObvoRa.LiveFeed.Messages;

public enum CalibrationStatus
{
    Valid = 0x00,
    Start = 0x01,
    LowPgm = 0x02,
    NoRem = 0x03,
    Stopped = 0x08,
    InvChan = 0x09,
    InvMode = 0x0a,
    IntError = 0x0f,
    Coast = 0xff
}
