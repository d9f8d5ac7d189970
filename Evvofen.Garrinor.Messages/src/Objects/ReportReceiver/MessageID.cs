namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver
{
    /// <summary>
    /// Message IDs within the ReportReceiver object (0x4200), to which devices send their reports;
    /// Report is the ID that ReportMessage carries.
    /// </summary>
    public enum MessageID : ushort
    {
        Report = 0x0001,
    }
}
