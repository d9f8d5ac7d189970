/*
 * In-memory description of a configured action: its devices, code settings, announcement class and
 * target zone groups. Zones and ZoneGroups both hold ZoneGroup items. Since ZoneGroup is abstract,
 * those items are concrete subclasses such as LocalZoneGroup or RemoteZoneGroup.
 * DefaultZoneGroupId is typed as a ZoneGroup reference. Inside this namespace the name Action
 * resolves to this class before System.Action.
 */
using System;
using System.Collections.Generic;



namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Action
    {
        #region Public Properties

        public int ID { get; set; }

        public string Description { get; set; }

        public List<Device> Devices { get; set; }

        public string DeviceType { get; set; }

        public int EntryCode { get; set; }

        public bool QueryCode { get; set; }

        public int AnnouncementClassId { get; set; }

        public List<ZoneGroup> Zones { get; set; }

        public List<ZoneGroup> ZoneGroups { get; set; }

        public int PromptForZoneGroupOrZone { get; set; }

        public ZoneGroup DefaultZoneGroupId { get; set; }

        #endregion
    }
}
