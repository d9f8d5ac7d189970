/*
 * Object identifiers that message classes return from ObjectID, paired with that object's own
 * MessageID enum.
 */
namespace Evvofen.Garrinor.Messages.Objects
{
    public enum GarrinorObjectIDs : ushort
    {
        NodeMonitor = 0x0100,
        AnnouncementManager = 0x1000,
        AudioController = 0x1100,
        VisualController = 0x1200,
        FaultMonitor = 0x3000,
        Reporter = 0x4100,
        ReportReceiver = 0x4200,
        I24 = 0xff00,
    }
}
