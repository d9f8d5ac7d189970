/*
 * Plain data form of a device error. State here is a string, unlike the object State carried by
 * the event args.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDeviceErrored {
        public DanteDeviceErrorCode ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string DeviceName { get; set; }
        public string State { get; set; }
    }
}
