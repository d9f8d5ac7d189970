namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    /// <summary>
    /// A device that sources tones, chimes or paging from actions (radio transmitter, phone,
    /// console paging). No device class of this model implements it.
    /// </summary>
    public interface IVacsToneGenerator : IDevice
    {
        int? ToneSourceID { get; }

        int? ChimeSourceID { get; }

        int? PagingSourceID { get; }
    }
}
