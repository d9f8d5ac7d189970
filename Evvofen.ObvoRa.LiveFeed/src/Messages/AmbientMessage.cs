/*
 * Holds one ambient reading for a device and zone, received from the ambient hub or posted as JSON
 * by SendAmbientMessageAsync. The nullable readings stay null when not set.
 */
namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    public class AmbientMessage
    {
        public int DeviceID { get; set; }

        public int ZoneID { get; set; }

        public int? SensorLevel { get; set; }

        public int? AmbientLevel { get; set; }

        public int? ProgramLevel { get; set; }

        public int? FeedbackConstant { get; set; }

        public int? ChannelLevel { get; set; }

        public string IP { get; set; }

        public string ErrorString { get; set; }

        public CalibrationStatus? CalibrationStatus { get; set; }
    }
}
