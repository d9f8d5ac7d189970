/*
 * Core device contract and the capability interfaces layered on it: network settings, identity,
 * online tracking, resets, firmware, host name, DHCP, DNS, pink noise, subunits and bridges,
 * temperature, uptime, initialization, GPIO and make-permanent. A class takes on a capability by
 * implementing its interface, and most capabilities pair a property with async Get or Set methods.
 * Several interfaces do not extend IDevice, so any class can add them.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Events;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// Every device exposes its address, identity and status as settable properties. It raises
    /// events when it comes online, goes offline, needs a reboot or changes IP, and offers async
    /// accessors for the same settings.
    /// </summary>
    public interface IDevice
    {
        #region Properties

        /// <summary>
        /// IP has no separate getter method; it is changed through the SetIPAsync overloads below.
        /// </summary>
        IPAddress     IP         { get; set; }
        IPAddress     SubnetMask { get; set; }
        IPAddress     Gateway    { get; set; }
        string        Name       { get; set; }
        string        Description       { get; set; }
        string        Location   { get; set; }
        string        Mac        { get; set; }
        bool           IsOnline     { get; set; }
        DateTime      LastResponse { get; set; }
        DateTime      LastChange   { get; set; }
        #endregion

        #region Events

        event EventHandler<CameOnlineEventArgs>      CameOnline;
        event EventHandler<CameOfflineEventArgs>     CameOffline;
        event EventHandler<RebootRequiredEventArgs>  RebootRequired;
        event EventHandler<IPChangedEventArgs>       IPAddressChanged;

        #endregion
        #region Accessors

        /// <summary>
        /// The three overloads let a caller change the address alone, the address with the mask, or
        /// the address with mask and gateway in one call.
        /// </summary>
        System.Threading.Tasks.Task SetIPAsync(IPAddress ip);
        System.Threading.Tasks.Task SetIPAsync(IPAddress ip, IPAddress subnetMask);
        System.Threading.Tasks.Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway);
        System.Threading.Tasks.Task SetSubnetMaskAsync(IPAddress subnetMask);
        System.Threading.Tasks.Task SetGatewayAsync(IPAddress gateway);
        System.Threading.Tasks.Task<string> GetMacAsync();
        System.Threading.Tasks.Task<string> GetLocationAsync();
        System.Threading.Tasks.Task<string> GetNameAsync();
        System.Threading.Tasks.Task<IPAddress> GetSubnetMaskAsync();
        System.Threading.Tasks.Task<IPAddress> GetGatewayAsync();
        System.Threading.Tasks.Task SetLocationAsync(string location);
        System.Threading.Tasks.Task SetNameAsync(string name);

        System.Threading.Tasks.Task<bool> VerifyDeviceTypeAsync();

        System.Threading.Tasks.Task ResetAsync();

        DeviceVersion Version { get; set; }

        System.Threading.Tasks.Task<DeviceVersion> GetVersionAsync();
        #endregion
    }

    public interface IFactoryResettable : IDevice
    {
        #region Accessors

        System.Threading.Tasks.Task ResetToFactoryDefaultsAsync();

        #endregion
    }

    /// <summary>
    ///     Soft resettable. Resets everything but TPS size and boot mode.
    /// </summary>
    public interface IFactorySoftResettable : IDevice
    {
        #region Accessors

        System.Threading.Tasks.Task SoftResetToFactoryDefaultsAsync();

        #endregion
    }

    /// <summary>
    ///     Interface for devices that can update their firmware via file transfer and data exchange.
    /// </summary>
    public interface IFirmwareFileUpdatable : IDevice
    {
        #region Properties

        /// <summary>
        /// These firmware-transfer credentials are separate properties, apart from the Username and
        /// Password of IAuthorizable.
        /// </summary>
        string FirmwareUpdateUserName { get; set; }

        string FirmwareUpdatePassword { get; set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Beings to file updating at a FilePath, displaying progress through the FileProgress event.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="cts"></param>
        /// <returns></returns>
        System.Threading.Tasks.Task UpdateFirmwareFileAsync(string filePath, System.Threading.SemaphoreSlim cts);

        string FirmwareFileExtensionFilter { get; }

        event EventHandler<FileProgressEventArgs> FileProgress;

        /// <summary>
        ///     Determines if a specific version can be uploaded to the device
        /// </summary>
        /// <param name="versionString">The version string to compare against</param>
        (bool can, string reason) CanUpdateToVersion(string versionString);
        /// <summary>
        ///     Determines if a specific firmware file can be uploaded to the device
        /// </summary>
        /// <param name="filename">The firmware file name to check</param>
        (bool can, string reason) CanUpdateToFilename(string filename);

        #endregion
    }

    public interface IHostAddressable : IDevice
    {
        string Hostname { get; set; }
        System.Threading.Tasks.Task<string> GetHostnameAsync();
        System.Threading.Tasks.Task SetHostnameAsync(string hostname);
    }

    /// <summary>
    /// Extends IControllerGroupMember, so a mic station carries both a mic number and a group
    /// number.
    /// </summary>
    public interface IMicStation : IControllerGroupMember
    {
        #region Properties

        ushort MicNumber { get; set; }

        #endregion

        #region Accessors

        System.Threading.Tasks.Task<ushort> GetMicNumberAsync();
        System.Threading.Tasks.Task         SetMicNumberAsync(ushort micNumber);

        #endregion
    }
    /// <summary>
    /// Unlike most interfaces here, this one does not extend IDevice, so a virtual device need not
    /// implement the full device contract.
    /// </summary>
    public interface IVirtualDevice
    {
        #region Properties

        IPAddress IP { get; set; }
        int       UniqueID { get; set; }

        #endregion
    }

    /// <summary>
    ///     Interface for all DHCP enabled devices.
    /// </summary>
    public interface IDhcpEnabled
    {
        #region Properties

        bool DhcpEnabled { get; set; }

        #endregion

        #region Accessors
        System.Threading.Tasks.Task<bool> GetDhcpEnabledAsync();
        System.Threading.Tasks.Task SetDhcpEnabledAsync(bool dhcpEnabled);

        #endregion
    }

    public interface IDnsDevice : IDevice
    {
        #region Properties
        IPAddress DnsServer { get; set; }

        #endregion

        #region Accessors

        System.Threading.Tasks.Task<IPAddress> GetDnsServerAsync();
        System.Threading.Tasks.Task            SetDnsServerAsync(IPAddress dnsServer);

        #endregion
    }

    public interface IGainRollback : IDevice
    {
        #region Properties

        int? Rollback { get; }

        int? Start { get; }

        #endregion

        #region Accessors

        System.Threading.Tasks.Task<double?> GetCurrentRollbackAsync();

        #endregion
    }

    public interface IGeneratesPinkNoise
    {
        #region Properties

        bool PinkNoiseEnabled { get; }

        #endregion

        #region Accessors

        System.Threading.Tasks.Task<bool> GetPinkNoiseEnabledAsync();

        /// <summary>
        /// The timeout is required. The level is optional, and callers that omit it get -50.0; that
        /// default is compiled into each calling site, so changing it needs the callers rebuilt.
        /// </summary>
        System.Threading.Tasks.Task SetPinkNoiseEnabledAsync(bool enabled, TimeSpan timeout, double level = -50.0);

        double PinkNoiseLevel { get; }

        System.Threading.Tasks.Task<double> GetPinkNoiseLevelAsync();

        #endregion
    }

    public interface ITimeoutPinkNoise : IGeneratesPinkNoise
    {
        #region Properties

        TimeSpan PinkNoiseTimeout { get; }

        #endregion

        #region Accessors
        System.Threading.Tasks.Task<TimeSpan> GetPinkNoiseTimeoutAsync();

        #endregion
    }

    public interface ISerialNumberIdentifiable
    {
        #region Properties

        string SerialNumber { get; }

        #endregion

        #region methods

        System.Threading.Tasks.Task<string> GetSerialNumberAsync();
        #endregion
    }

    public interface ISnmpDevice : IDevice
    {
        #region Methods

        System.Threading.Tasks.Task<string> GetDescriptionAsync();

        /// <summary>
        /// This returns Task&lt;TimeSpan&gt;, while the IUptimeTrackable method of the same name
        /// returns Task&lt;TimeSpan?&gt;. A class implementing both must implement at least one of
        /// them explicitly.
        /// </summary>
        System.Threading.Tasks.Task<TimeSpan> GetUptimeAsync();

        SnmpMib Mib { get; }

        #endregion
    }

    /// <summary>
    /// Combines the I24 destination contract (name, IP and device handle) with the subunit
    /// contract.
    /// </summary>
    public interface ITitanSubunit : II24Destination, ISubunit
    {
        #region Properties

        byte              SubunitNumber { get; }
        ReportActionItem ActionItem    { get; }

        #endregion
    }

    public interface ISubunit
    {
        #region Properties

        IContainsSubunits Owner { get; set; }
        string            UniqueIdentifier { get; }
        #endregion
    }

    /// <summary>
    /// Inherits SubUnits twice, as IList&lt;ISubunit&gt; and as IEnumerable&lt;ITitanSubunit&gt;.
    /// Both share the name, so an implementing class must implement at least one of them
    /// explicitly.
    /// </summary>
    public interface ITitanBridge : II24Device,  IContainsSubunits<ITitanSubunit>, IContainsSubunits
    {
        #region Accessors

        System.Threading.Tasks.Task FillOutReportActionTableAsync();

        #endregion
    }

    public interface IContainsSubunits : IDevice
    {
        #region Properties

        global::System.Collections.Generic.IList<ISubunit> SubUnits { get; }

        #endregion
    }

    /// <summary>
    /// The out modifier lets IContainsSubunits&lt;ITitanSubunit&gt; stand in for
    /// IContainsSubunits&lt;ISubunit&gt;, because ITitanSubunit extends ISubunit.
    /// </summary>
    public interface IContainsSubunits<out TSubunitType> : IDevice
    {
        #region Properties

        IEnumerable<TSubunitType> SubUnits { get; }

        #endregion
    }

    public interface ITempTrackable : IDevice
    {
        #region Properties

        double? Temp { get; }

        #region Accessors
        System.Threading.Tasks.Task<double?> GetTempAsync();
        #endregion
        #endregion
    }

    public interface IUptimeTrackable : IDevice
    {
        #region Properties

        TimeSpan? Uptime { get; }

        #region Accessors

        System.Threading.Tasks.Task<TimeSpan?> GetUptimeAsync();

        #endregion

        #endregion
    }

    public interface IWcfService
    {
        #region Properties

        /// <summary>
        /// Typed as object, so callers cast it to the client type they expect.
        /// </summary>
        object WcfClient { get; set; }

        #endregion
    }

    public interface IWebConfigurable
    {
        #region Properties

        Uri ConfigurationUri { get; }

        #endregion
    }

    public interface IRequiresInitialization : IDevice
    {
        #region Properties

        bool IsInitialized { get; }

        #endregion

        #region Accessors

        // ReSharper disable once RedundantNameQualifier
        System.Threading.Tasks.Task<bool> InitializeAsync();
        #endregion
    }

    /// <summary>
    /// The Enum constraint limits T to enum types, so the mask is typed by the device's own GPIO
    /// enum while values is a plain uint.
    /// </summary>
    public interface IGpioDevice<T> : IDevice where T : Enum
    {
        System.Threading.Tasks.Task SetGpioAsync(T mask, uint values);
        event EventHandler<GpioChangedEventArgs<T>> GpioChanged;
    }

    /// <summary>
    /// Does not extend IDevice; ICobranetDevice and II24Device both include it.
    /// </summary>
    public interface IRequiresMakePermanent
    {
        Task MakePermanentAsync();
    }
}
