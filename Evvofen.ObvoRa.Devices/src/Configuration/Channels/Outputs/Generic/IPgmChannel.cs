namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic
{
    /// <summary>
    /// Defines behavior for program audio channels that carry the main output signal.
    /// </summary>
    /// <typeparam name="TSource">The type of audio source supported by this channel.</typeparam>
    public interface IPgmChannel<out TSource> : IOutputChannel
    {
        /// <summary>
        /// Gets the audio source assigned to this channel.
        /// </summary>
        /// <value>The configured PGM audio source.</value>
        TSource PgmSource { get; }
        
        /// <summary>
        /// Sets the output level for this channel.
        /// </summary>
        /// <param name="level">The output level to apply.</param>
        void SetPgmLevel(double level);
        
        /// <summary>
        /// Gets the current output level for this channel.
        /// </summary>
        /// <returns>The current output level.</returns>
        double GetPgmLevel();
    }
}
