/*
 * Base for input and output channels; its ID is a string, not a number.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Channel
    {
        #region Public Properties

        public string Description { get; set; }

        public string ID { get; set; }

        #endregion
    }
}
