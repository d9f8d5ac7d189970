/*
 * Direct is 0, so an unset network mode reads as Direct.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public enum DanteDeviceNetworkMode {
        Direct = 0,
        Switched = 1,
        Other = 2
    }
}
