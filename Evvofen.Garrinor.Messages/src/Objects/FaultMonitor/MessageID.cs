/*
 * FaultMonitor message IDs; RespondFaultStatus is RequestFaultStatus plus 0x8000.
 */
namespace Evvofen.Garrinor.Messages.Objects.FaultMonitor
{
    public enum MessageID : int
    {
        Initialize = 0x0001,
        RequestFaultStatus = 0x0002,
        RespondFaultStatus = 0x8002,
    }
}
