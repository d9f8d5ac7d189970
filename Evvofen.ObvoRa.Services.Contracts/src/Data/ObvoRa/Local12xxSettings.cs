/*
 * LocalSettings plus one LIR entry; every other setting is inherited.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Local12xxSettings : LocalSettings
    {
        #region Public Properties

        public LIR LIR { get; set; }

        #endregion
    }
}
