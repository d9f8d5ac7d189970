/*
 * Abstract base holding a number and a description; only subclasses such as LocalZoneGroup can be
 * created.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal abstract class ZoneGroup
    {
        #region Public Properties

        public int Number { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
