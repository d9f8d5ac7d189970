namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    /// <summary>
    /// A Dante audio source that a fault can name. No class of this model implements it.
    /// </summary>
    public interface IDanteSource
    {
        /// <summary>
        /// True when this belongs to <paramref name="device"/>.
        /// </summary>
        bool ChildFor(IDevice device);
    }
}
