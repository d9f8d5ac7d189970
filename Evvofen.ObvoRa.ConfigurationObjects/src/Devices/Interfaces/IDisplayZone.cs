namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    /// <summary>
    /// Contract for a zone shown on a display sign.
    /// </summary>
    public interface IDisplayZone : IZone
    {
    }
}
