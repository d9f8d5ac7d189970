/*
 * Address settings for an interface chosen by Index, which defaults to 0. The IP address, netmask,
 * DNS server and gateway are unchecked strings.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteNetworkSettings {
        public bool IsStatic { get; set; }
        public int Index { get; set; }
        public string IpAddress { get; set; }
        public string Netmask { get; set; }
        public string DnsServer { get; set; }
        public string Gateway { get; set; }
    }
}
