/*
 * Lists device and service error codes. No member equals 0, so a default or unset value matches
 * none of the names.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public enum DanteDeviceErrorCode {
        Timedout = -2,
        ServiceUnavailable = -1,
        CriticalError = 1,
        NonCritical = 2,
        DeviceAlreadyInitialized = 3,
        DeviceNotInitialized = 4,
        GpioSetTimeoutError = 5,
        NetworkSetTimeoutError = 6
    }
}
