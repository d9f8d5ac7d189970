namespace Evvofen.ObvoRa.Devices.Configuration
{
    /// <summary>
    /// Monitor point.
    /// </summary>
    public enum MonitorPoint
    {
        /// <summary>
        /// Amp input monitor point.
        /// </summary>
        AmpIn,

        /// <summary>
        /// Amp output monitor point.
        /// </summary>
        AmpOut,

        /// <summary>
        /// Speaker current monitor point.
        /// </summary>
        SpeakerCurrent,

        /// <summary>
        /// Channel monitor point.
        /// </summary>
        ChannelOut,

        /// <summary>
        /// Network in monitor point.
        /// </summary>
        NetworkIn,

        /// <summary>
        /// Amp voltage point.
        /// </summary>
        AmpVoltage,

        /// <summary>
        /// Analog input point.
        /// </summary>
        AnalogIn
    }
}
