namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules
{
    /// <summary>
    /// Statuses that a VACS bell could be in
    /// </summary>
    public enum BellStatus
    {
        /// <summary>
        /// The play error
        /// </summary>
        Error = -1,

        /// <summary>
        /// The play scheduled
        /// </summary>
        Scheduled = 0,

        /// <summary>
        /// The play played
        /// </summary>
        Played = 1,

        /// <summary>
        /// The play skipped
        /// </summary>
        Skipped = 2,

        /// <summary>
        /// The play waiting
        /// </summary>
        Waiting = 3
    }
}
