/*
 * Zone group made of local zones and of zone groups that belong to remote systems, so one group
 * can reach beyond this system.
 */
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class LocalZoneGroup : ZoneGroup
    {
        #region Public Properties

        public List<Zone> Zones { get; set; }

        public List<RemoteZoneGroup> RemoteZoneGroups { get; set; }

        #endregion
    }
}
