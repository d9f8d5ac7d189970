/*
 * No explicit values: Press is 0 and Release is 1.
 */
namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.ButtonActivity
{
    public enum ButtonAction
    {
        Press,
        Release
    }
}
