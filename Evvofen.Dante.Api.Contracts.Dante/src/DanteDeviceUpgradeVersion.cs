/*
 * Unknown is 0 and is the default. UnknownCode is a separate member with value 4.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public enum DanteDeviceUpgradeVersion {
        Unknown = 0,
        Unsupported = 1,
        Legacy = 2,
        Version3 = 3,
        UnknownCode = 4
    }
}
