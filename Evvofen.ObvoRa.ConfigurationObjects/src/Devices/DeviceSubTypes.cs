namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    /// <summary>
    /// Sub-types of a device, as <see cref="Device.DeviceSubType"/> holds them.
    /// </summary>
    public enum DeviceSubTypes
    {
        None = 0,

        /// <summary>
        /// The default device whose actions are the VACS input options of a telephone template.
        /// </summary>
        VACS_INPUT_OPTIONS = 1
    }
}
