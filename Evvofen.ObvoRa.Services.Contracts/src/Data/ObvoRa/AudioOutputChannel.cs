/*
 * Audio output settings on top of OutputChannel's zone and Channel's id and description. All
 * levels and offsets are plain ints with no range check, and BGMEnabled is an int rather than a
 * bool.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class AudioOutputChannel : OutputChannel
    {
        #region Public Properties

        public int BGMLevel { get; set; }

        public int BGMChannel { get; set; }

        public int BGMEnabled { get; set; }

        public int OverallLevel { get; set; }

        public int EmergencyLevelOffset { get; set; }

        public int NighttimeOffset { get; set; }

        public int DuckLevel { get; set; }

        public int Delay { get; set; }

        #endregion
    }
}
