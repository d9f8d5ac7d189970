namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    /// <summary>
    /// A meter message.
    /// </summary>
    /// <remarks>
    /// Retreived from G64 via the Monetary API.
    /// </remarks>
    public class MeterMessage
    {
        /// <summary>
        /// The IP address of the G64 that produced this message.
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// The zone ID this message provides a reading for.
        /// </summary>
        public int ZoneID { get; set; }

        /// <summary>
        /// The current signed level (in .1 dBu) of this meter.
        /// </summary>
        public int Value { get; set; }
        
        /// <summary>
        /// The point name associated with this meter.
        /// </summary>
        public string Point { get; set; }
    }
}
