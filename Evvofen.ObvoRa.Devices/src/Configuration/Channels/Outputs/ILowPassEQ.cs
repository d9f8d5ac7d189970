namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Exposes a low-pass filter of a specific filter type.
    /// </summary>
    public interface ILowPassEQ<out TPassFilter>
        where TPassFilter : IEQPassFilter
    {
        /// <summary>
        /// Gets the low-pass filter used for input channel equalization.
        /// </summary>
        TPassFilter LowPassFilter { get; }
    }
}
