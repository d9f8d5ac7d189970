/*
 * Byte codes for announcement kinds; the values 2 and 3 have no member.
 */
namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AnnouncementActivity
{
    public enum AnnouncementType : byte
    {
        Live = 0x01,
        Playback = 0x04,
        Recording = 0x05,
        Mute = 0x06,
    }
}
