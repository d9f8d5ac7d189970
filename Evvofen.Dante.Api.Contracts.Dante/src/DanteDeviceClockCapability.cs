/*
 * Groups nine independent boolean clock capabilities, all false by default. Nothing ties them
 * together, so PtpVersion1 and PtpVersion2 can both be true, and both are separate from
 * DanteDevice.PtpV1.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDeviceClockCapability {
        public bool Subdomains { get; set; }
        public bool SubdomainNames { get; set; }
        public bool UnicastDelayRequests { get; set; }
        public bool SampleRatePullupsHaveSubdomain { get; set; }
        public bool SlaveOnly { get; set; }
        public bool PtpVersion1 { get; set; }
        public bool PtpVersion2 { get; set; }
        public bool DisallowPreferred { get; set; }
        public bool PerPortUnicastDelayRequests { get; set; }
    }
}
