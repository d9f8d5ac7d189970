/*
 * Each value is an ASCII letter code, so (char)AnnouncementState.Ready gives 'R'. The members are
 * not listed in numeric order.
 */
namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AnnouncementActivity
{
    public enum AnnouncementState : byte
    {
        Active = 0x41,                      // 'A'
        Busy = 0x42,                        // 'B'
        Ready = 0x52,                       // 'R'
        Dying = 0x44,                       // 'D'
        Inactive = 0x49,            // 'I'
        Finished = 0x46,            // 'F'
    }
}
