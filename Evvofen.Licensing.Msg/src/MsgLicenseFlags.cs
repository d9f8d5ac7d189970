using System;

namespace Evvofen.Licensing.Msg
{
    [Flags]
    public enum MsgLicenseFlags
    {
        Unknown = 0,
        Unactivated = 1,
        ActivatedLicense = 2,
        Expired = 4,
        Invalid = 8,
        Legacy = 16,
        /// <summary>
        /// Includes ActivatedLicense, so adding this flag for an expired licence also marks it
        /// activated.
        /// </summary>
        ExpiredLicense = ActivatedLicense | Expired,
        InvalidLegacy = Legacy | Invalid,
        // Names the Updater's .gce gate tests. Current is an activated licence, so that
        // Current | Expired is ExpiredLicense; this version's licensor never sets the other two.
        Current = ActivatedLicense,
        None = 32,
        MaintenanceExpired = 64
    }
}
