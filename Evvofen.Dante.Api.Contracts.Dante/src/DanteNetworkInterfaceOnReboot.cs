/*
 * Holds an interface's values for after a reboot, flattening the address fields that
 * DanteNetworkInterface nests in DanteNetworkSettings. It has no Index of its own, so it is
 * identified only by the interface that holds it.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteNetworkInterfaceOnReboot {
        public bool LinkUp { get; set; }
        public bool IsStatic { get; set; }
        public bool LinkLocalDisabled { get; set; }
        public bool LinkLocalDelayed { get; set; }
        public bool DhcpDisabled { get; set; }
        public uint LinkSpeed { get; set; }
        public string IpAddress { get; set; }
        public string Netmask { get; set; }
        public string DnsServer { get; set; }
        public string Gateway { get; set; }
        public string DomainName { get; set; }
    }
}
