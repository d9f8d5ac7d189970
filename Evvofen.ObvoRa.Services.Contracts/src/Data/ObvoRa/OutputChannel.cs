/*
 * Channel tied to a Zone; base of the audio, relay and visual outputs.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class OutputChannel : Channel
    {
        #region Public Properties

        public Zone Zone { get; set; }

        #endregion
    }
}
