/*
 * Describes one network interface of a device. Its address settings are nested in NetworkSettings,
 * and its after-reboot values are in InterfaceOnReboot. Index appears both here and inside
 * NetworkSettings, and nothing keeps the two equal. MacAddress is a string with no format
 * enforced.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteNetworkInterface {
        public int Index { get; set; }
        public bool LinkUp { get; set; }
        public bool LinkLocalDisabled { get; set; }
        public bool LinkLocalDelayed { get; set; }
        public bool DhcpDisabled { get; set; }
        public uint LinkSpeed { get; set; }
        public string MacAddress { get; set; }
        public DanteNetworkSettings NetworkSettings { get; set; }
        public string DomainName { get; set; }
        /// <summary>
        /// RebootRequired is a separate flag; nothing here derives it by comparing the current
        /// values with InterfaceOnReboot.
        /// </summary>
        public bool RebootRequired { get; set; }
        public DanteNetworkInterfaceOnReboot InterfaceOnReboot { get; set; }
    }
}
