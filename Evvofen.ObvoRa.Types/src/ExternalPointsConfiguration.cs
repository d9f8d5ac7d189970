namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// An enumeration of supported external logic I/O point configurations.
    /// </summary>
    public enum ExternalPointsConfiguration
    {
        /// <summary>
        /// An undefined configuration.
        /// </summary>
        None = 0,

        /// <summary>
        /// The T9032MT configuration supporting upto 48 relay outputs and twenty-four optoisolated inputs.
        /// </summary> 
        MT48 = 1,

        /// <summary>
        /// The T9032RL configuration supporting upto 32 relay outputs and 16 optoisolated inputs.
        /// </summary>
        MT32 = 2,

        // Members the configuration objects use, added after the existing numbers.
        Contacts = 3,
        External = 4,
    }
}
