/*
 * Byte codes for the states a multi-ACS slave moves through, contiguous from 0 to 24 with no gaps
 * or duplicates, so any value above 24 has no name. Kill is 0 and is the default.
 */
namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AcsAnnouncementActivity
{
    public enum MultiAcsSlaveStateDescription : byte
    {
        Kill = 0,
        GetBus = 1,
        SetInputGain = 2,
        SetOutputGain = 3,
        GetZones = 4,
        ZonesBusy = 5,
        ConnectZones = 6,
        ZonesConnected = 7,
        ActivateZones = 8,
        ZonesActive = 9,
        DeactivateZones = 10,
        ZonesInactive = 11,
        DisconnectZones = 12,
        ZonesDisconnected = 13,
        FreeZones = 14,
        StartRecording = 15,
        RecordActive = 16,
        AnnounceHolding = 17,
        ChannelReady = 18,
        RecordConnectZones = 19,
        RecordActivateZones = 20,
        PlayActive = 21,
        PlayExit = 22,
        AnnounceExit = 23,
        WaitForDrpIdle = 24,
    }
}
