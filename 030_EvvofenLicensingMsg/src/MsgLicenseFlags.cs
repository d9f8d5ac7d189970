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
        ExpiredLicense = ActivatedLicense | Expired,
        InvalidLegacy = Legacy | Invalid
    }
}
