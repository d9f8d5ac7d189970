namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    /// <summary>
    /// A mic input of a digital mic station that a fault can name. No class of this model implements it.
    /// </summary>
    public interface IMicInput
    {
        /// <summary>
        /// True when this belongs to <paramref name="device"/>.
        /// </summary>
        bool ChildFor(IDevice device);
    }
}
