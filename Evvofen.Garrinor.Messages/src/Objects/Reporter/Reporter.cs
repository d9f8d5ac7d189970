/*
 * Reporter message IDs, plus a flags mask that selects reports. Flags combine with |; for example,
 * Faults | ButtonActivity is 0x0081.
 */
using System;

namespace Evvofen.Garrinor.Messages.Objects.Reporter
{
    public enum MessageID : ushort
    {
        Initialize = 0x0001,
        SubscribeToReports = 0x0002,
        UnsubcribeToReports = 0x0003,
        GetSubscriptionStatus = 0x0004
    }

    /// <summary>
    /// Each of the first eight bits sits at its ReportType code minus one, e.g. ButtonActivity is
    /// code 8 and bit 7. Bits 8 and 9 have no member.
    /// </summary>
    [Flags]
    public enum Reports : ushort
    {
        Faults = (1 << 0),
        TestResults = (1 << 1),
        AmbientProcessing = (1 << 2) ,
        AnnouncementActivity = (1 << 3),
        DeviceActivity = (1 << 4),
        AcsAnnouncementStatus = (1 << 5),
        Acs590FaultSet = (1 << 6),
        ButtonActivity = (1 << 7),
        FaultResent = (1 << 10)
    }
}
