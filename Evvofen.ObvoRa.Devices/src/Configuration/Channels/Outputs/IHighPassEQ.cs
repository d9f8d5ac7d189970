namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Exposes a high-pass filter of a specific filter type.
    /// </summary>
    public interface IHighPassEQ<out TPassFilter>
        where TPassFilter : IEQPassFilter
    {
        /// <summary>
        /// Gets the high-pass filter used for input channel equalization.
        /// </summary>
        TPassFilter HighPassFilter { get; }
    }
}
