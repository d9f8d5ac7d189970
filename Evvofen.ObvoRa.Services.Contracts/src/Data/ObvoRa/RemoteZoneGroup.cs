/*
 * Zone group that belongs to another system, which is held in Group.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class RemoteZoneGroup : ZoneGroup
    {
        #region Public Properties

        public RemoteSystem Group { get; set; }

        #endregion
    }
}
