/*
 * One amplifier card entry: its slot, channel count and backup flag.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Amp
    {
        #region Public Properties

        public int SlotNumber { get; set; }

        public int NumberOfChannels { get; set; }

        public bool BackupEnabled { get; set; }

        #endregion
    }
}
