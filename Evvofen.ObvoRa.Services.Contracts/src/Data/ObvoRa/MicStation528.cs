/*
 * Device holding per-station settings: lock state, mic number, graphic permissions, display
 * language, company and expansions. It also holds local zone groups, a template, a login timeout,
 * emergency paging, the model, a monitor flag and a push-to-talk action. Zone groups are listed as
 * ints, not ZoneGroup references. Sidekicks accepts any Expansion528, so FME and Sidekick entries
 * can be mixed.
 */
using System;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class MicStation528 : Device
    {
        #region Public Properties

        public bool Locked { get; set; }

        public int MicNumber { get; set; }

        public int GraphicPermissions { get; set; }

        public Language DisplayLanguage { get; set; }

        public Company Company { get; set; }

        public List<Expansion528> Sidekicks { get; set; }

        public List<int> MicLocalZoneGroups { get; set; }

        public Template528 Template { get; set; }

        public int LoginTimeoutSecs { get; set; }

        public EmergencyPaging EmergencyPaging { get; set; }

        public string MicModel { get; set; }

        public bool MonitorEnabled { get; set; }

        public Action PTTAction { get; set; }

        #endregion
    }
}
