/*
 * Holds one Dante device as plain data: identity and version strings, channel lists, network
 * interfaces, clock, mute and word clock details, manufacturer data and capability entries. Each
 * member is a public get/set auto-property with no checks, so the three lists and every other
 * reference-typed member stay null unless the producer sets them. DanteDeviceFound wraps one of
 * these objects, and IDanteServiceContract.GetDevicesAsync returns a list of them.
 */
using System.Collections.Generic;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDevice {
        /// <summary>
        /// The eight flags below pair four subjects (media device, media channel, conmon device,
        /// safe mode device) with two scopes, AllInterfaces and Localhost. Nothing ties the pairs
        /// together, so any combination can be set.
        /// </summary>
        public bool IsMediaDeviceAllInterfaces { get; set; }
        public bool IsMediaChannelAllInterfaces { get; set; }
        public bool IsConmonDeviceAllInterfaces { get; set; }
        public bool IsSafeModeDeviceAllInterfaces { get; set; }
        public bool IsMediaDeviceLocalhost { get; set; }
        public bool IsMediaChannelLocalhost { get; set; }
        public bool IsConmonDeviceLocalhost { get; set; }
        public bool IsSafeModeDeviceLocalhost { get; set; }
        public string Name { get; set; }
        public string DefaultName { get; set; }
        public string ARCPMinimumVersion { get; set; }
        public string ARCPVersion { get; set; }
        public string RouterInformation { get; set; }
        public string RouterVersion { get; set; }
        /// <summary>
        /// ReceiveChannels carries only a name per channel. TransmitChannels uses
        /// DanteTransmitChannel, whose Label property is obsolete.
        /// </summary>
        public List<DanteReceiveChannel> ReceiveChannels { get; set; }
        public List<DanteTransmitChannel> TransmitChannels { get; set; }
        /// <summary>
        /// Direct is 0, so an unset NetworkMode reads the same as an explicit Direct.
        /// </summary>
        public DanteDeviceNetworkMode NetworkMode { get; set; }
        public List<DanteNetworkInterface> NetworkInterfaces { get; set; }
        /// <summary>
        /// The current and after-reboot redundancy flags are separate values, so they can differ.
        /// </summary>
        public bool IsSwitchRedundancyOn { get; set; }
        public bool IsSwitchRedundancyOnAfterReboot { get; set; }
        public bool PreferredMaster { get; set; }
        public DanteDeviceClockCapability ClockCapability { get; set; }
        public DanteMuteReason MuteReason { get; set; }
        public DanteExternalWordClockState ExternalWordClockState { get; set; }
        public DanteDeviceManufacturer Manufacturer { get; set; }
        /// <summary>
        /// Each entry pairs a capability type with ReadOnly and Inferred flags. Nothing here
        /// rejects duplicate types.
        /// </summary>
        public List<DanteDeviceCapability> Capabilities { get; set; }
        public bool PtpV1 { get; set; }
        public string DanteApiVersion { get; set; }
        public string DanteFirmwareVersion { get; set; }
        public string DanteSoftwareVersion { get; set; }
        public string ModelId { get; set; }
        public string ModelName { get; set; }
        public bool CapabilityPartitionError { get; set; }
        public bool UserPartiaionError { get; set; }
        public bool ConfigurationStoreFailure { get; set; }
        public bool SwitchPartitionError { get; set; }
        public bool DomainAvailable { get; set; }
        public bool DomainSupported { get; set; }
        public bool DomainCanResetAvailable { get; set; }
        public bool DomainCanResetSupported { get; set; }
        public uint PreferredLinkSpeed { get; set; }
        public string UbootVersion { get; set; }
        /// <summary>
        /// An unset UpgradeVersion reads as Unknown (0).
        /// </summary>
        public DanteDeviceUpgradeVersion UpgradeVersion { get; set; }
    }
}
