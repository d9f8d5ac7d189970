namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    using Dna7800;

    /// <summary>
    /// One ambient reading for a channel. IP and ChannelNumber are fixed at construction. The mode
    /// and the levels stay at their defaults until they are assigned. IP is kept as an unparsed
    /// string.
    /// </summary>
    public class AmbientResult
    {
        public AmbientResult(string ip, int channelNumber)
        {
            IP            = ip;
            ChannelNumber = channelNumber;
        }

        /// <value>
        /// Ambient processing mode for a channel's ambient control.
        /// </value>
        public AmbientProcessingMode AmbientProcessingMode { get; set; }

        /// <value>
        /// The number of the DNA7800's output channel.
        /// </value>
        public int ChannelNumber { get; }
        
        /// <value>
        /// IP address of DNA7800
        /// </value>
        public string IP { get; }

        /// <value>
        /// Feedback constant
        /// </value>
        public int FeedbackConstant { get; set; }

        /// <value>
        /// Reading from field ambient sensor(s)
        /// </value>
        public int SensorLevel { get; set; }


        /// <value>
        /// Internal content
        /// </value>
        public int ProgramLevel { get; set; }


        /// <value>
        /// Total calculated level
        /// </value>
        public int AmbientLevel { get; set; }


        /// <value>
        /// Result of applying above ambient level to 7800's channel's ambient gain (active range).
        /// </value>
        public int ChannelLevel { get; set; }
    }
}
