/*
 * Fault is 0, so the default value reads as Fault.
 */
namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.FaultReport
{
    public enum FaultAction
    {
        Fault = 0,
        Clear = 1
    }
}
