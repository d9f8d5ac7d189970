/*
 * Base for I24 devices whose properties act as a local cache, which the Get*Async methods refresh
 * by storing I24Helper results. The non-generic class throws from its explicit ObjectSet. The
 * generic subclass reimplements that member, so DeviceManager and SetDeviceHandleAsync, which cast
 * this to II24Device, reach the real object set only on generic instances. Reset and factory reset
 * swallow helper failures and then raise CameOffline. DHCP is switched on by writing IPAddress.Any
 * to the device and switched off by writing the cached IP back.
 */
using System;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using System.Net;
using System.Threading.Tasks;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.Garrinor;
using Evvofen.Garrinor.I24.Types;
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.Helpers;

namespace Evvofen.ObvoRa.Devices.Abstract
{
    public abstract class I24Device : 
        II24Device,
        IFactoryResettable,
        IDhcpEnabled
    {
        protected I24Device() : base()
        {
        }

        public abstract SystemTypes SystemTypeID { get; }

        public byte GroupNumber { get; set; }

        #region IDevice

        #region IFirmwareDevice

        #region IDhcpEnabled

        // Default behavior would be to set IP to IPAddress.Any
        public bool DhcpEnabled { get; set; }

        public async Task<bool> GetDhcpEnabledAsync()
        {
            // The cached DhcpEnabled value is returned after the transport-info request, so the
            // result changes only if that request updates it.
            await GetTransportInfoAsync();
            return DhcpEnabled;
        }
        public async Task SetDhcpEnabledAsync(bool dhcpEnabled)
        {
            // The cached IP is saved before IPAddress.Any is written and then reassigned, so the
            // local property keeps the previous address. Reassigning raises IPAddressChanged only
            // if IP differs by then.
            if (dhcpEnabled)
            {
                // Set the current IP address to be overridden with IP address of Any
                var tmpIP = IP;
                await SetIPAsync(IPAddress.Any);
                // Set the internal IP address, will trigger IPAddressChanged
                IP = tmpIP;
            }
            else
            {
                // Disabling DHCP writes the cached IP back to the device, with no subnet mask or
                // gateway.
                await SetIPAsync(IP);
            }
        }
        #endregion

        #region IFactoryResettable
        public async Task ResetToFactoryDefaultsAsync()
        {
            try
            {
                // Any exception from the reset is swallowed, so CameOffline is raised whether or
                // not the request succeeded.
                await I24Helper.ResetWithDefaultObjectsAsync(this).ConfigureAwait(false);
            }
            catch
            { }
            OnCameOffline();
        }
        #endregion

        public event EventHandler<IPChangedEventArgs> IPAddressChanged;

        IPAddress _ip;
        public IPAddress IP
        {
            get => _ip;
            set
            {
                if (_ip != null && value != null && _ip.ToString() != value.ToString())
                {
                    IPAddressChanged?.Invoke(this, new IPChangedEventArgs(this, _ip));
                }
                _ip = value;
            }
        }
        public string Name { get; set; }
        public DeviceVersion Version { get; set; }

        public virtual Task<DeviceVersion> GetVersionAsync() => Task.Run(() =>
        {
            // A 0.5-second timeout and a final argument of 0 are used here. The null-conditional
            // operators keep a null IP or a null response from throwing at this point and pass
            // null on to DeviceVersion.Parse.
            var info = new RequestNetworkStatus().Send(IP?.ToString(), this, TimeSpan.FromSeconds(0.5), 0);
            Version = DeviceVersion.Parse(info?.SoftwareVersion?.ToString());
            return Version;
        });

        public virtual Task GetTransportInfoAsync() => I24Helper.GetTransportInfoAsync(this);

        /// <summary>
        /// Unlike the Cobranet variant, this writes no persistence settings and only runs the
        /// default-data method followed by a two-second pause.
        /// </summary>
        public async Task MakePermanentAsync()
        {
            await DeviceManager.SetDefaultDataMethod.ExecuteAsync().ConfigureAwait(false);
            await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
        }
        #endregion

        #region IResettable
        public virtual async Task ResetAsync()
        {
            try
            {
                // Exceptions are swallowed here as in ResetToFactoryDefaultsAsync, so the device
                // is marked offline either way.
                await I24Helper.ResetAsync(this).ConfigureAwait(false);
            }
            catch
            { }
            OnCameOffline();
        }
        #endregion

        public event EventHandler<CameOnlineEventArgs> CameOnline;
        public event EventHandler<CameOfflineEventArgs> CameOffline;
        public event EventHandler<RebootRequiredEventArgs> RebootRequired;


        public IPAddress SubnetMask { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string Mac { get; set; }

        public bool IsOnline { get; set; }
        public DateTime LastResponse { get; set; }
        public DateTime LastChange { get; set; }



        public Task SetIPAsync(IPAddress ip) => SetIPAsync(ip, null);
        public Task SetIPAsync(IPAddress ip, IPAddress subnetMask) => SetIPAsync(ip, subnetMask, null);
        public Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway) =>
            I24Helper.SetIpAsync(this, ip, subnetMask, gateway);

        public Task SetSubnetMaskAsync(IPAddress subnetMask) => I24Helper.SetSubnetMaskAsync(this, subnetMask);
        public async Task<string> GetMacAsync()
        {
            // The transport-info request runs and then the cached Mac is returned, so the result
            // depends on that request having set Mac.
            await I24Helper.GetTransportInfoAsync(this).ConfigureAwait(false);
            return Mac;
        }
        public async Task<string> GetLocationAsync()
        {
            var tmp = await I24Helper.GetLocationAsync(this).ConfigureAwait(false);
            return Location = tmp;
        }
        public async Task<string> GetNameAsync()
        {
            var tmp = await I24Helper.GetNameAsync(this).ConfigureAwait(false);
            return Name = tmp;
        }
        public async Task<IPAddress> GetSubnetMaskAsync()
        {
            var tmp = await I24Helper.GetSubnetMaskAsync(this).ConfigureAwait(false);
            return SubnetMask = tmp;
        }

        public Task SetLocationAsync(string location) => I24Helper.SetLocationAsync(this, location);
        public Task SetNameAsync(string name) => I24Helper.SetNameAsync(this, name);

        public IPAddress Gateway { get; set; }

        public Task SetGatewayAsync(IPAddress gateway) => I24Helper.SetGatewayAsync(this, gateway);
        public async Task<IPAddress> GetGatewayAsync()
        {
            var tmp = await I24Helper.GetGatewayAsync(this).ConfigureAwait(false);
            return Gateway = tmp;
        }

        /// <summary>
        /// The cast dispatches to the most-derived II24Device.ObjectSet mapping, so on a
        /// non-generic instance this throws InvalidOperationException.
        /// </summary>
        public DeviceManager DeviceManager => ((II24Device)this).ObjectSet.DeviceManager;

        #endregion
        /// <summary>
        /// The device counts as the expected type exactly when the transport-info request
        /// completes, and any exception yields false.
        /// </summary>
        public async Task<bool> VerifyDeviceTypeAsync()
        {
            try
            {
                await GetTransportInfoAsync().ConfigureAwait(false);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region II24Device

        public ushort DeviceHandle { get; set; }

        public async Task SetDeviceHandleAsync(ushort handle)
        {
            // The cached handle is sent as the current one and the new handle as the target.
            // DeviceHandle is updated only after the call succeeds, so a failure leaves the old
            // value for a retry.
            await ((II24Device)this).ObjectSet.DeviceManager.SetDeviceHandleMethod.ExecuteAsync(
                (aesDEV_HANDLE)DeviceHandle,
                (aesDEV_HANDLE)handle
                ).ConfigureAwait(false);
            DeviceHandle = handle;
        }

        /// <summary>
        /// This throws so that only the generic subclass's reimplementation supplies an object set.
        /// </summary>
        II24ObjectSet II24Device.ObjectSet => throw new InvalidOperationException();
        #endregion

        protected void OnCameOffline()
        {
            IsOnline = false;
            CameOffline?.Invoke(this, new CameOfflineEventArgs(this));
        }

        protected void OnRebootRequired(string reason)
        {
            RebootRequired?.Invoke(this, new RebootRequiredEventArgs(this, reason));
        }

        /// <summary>
        /// Unlike OnCameOffline, this does not touch IsOnline and passes the caller's event args
        /// through unchanged.
        /// </summary>
        protected virtual void OnCameOnline(CameOnlineEventArgs e)
        {
            CameOnline?.Invoke(this, e);
        }
    }

    /// <summary>
    /// The empty base constructor runs first, then the object set is created and initialized with
    /// this device. The read-only property therefore cannot be replaced afterwards.
    /// </summary>
    public abstract class I24Device<TObjectSet> :
        I24Device,
        II24Device<TObjectSet>
        where TObjectSet : II24ObjectSet<DeviceManager>, new()
    {
        protected I24Device() : base()
        {
            ObjectSet = new TObjectSet();
            ObjectSet.Initialize(this);
        }

        public TObjectSet ObjectSet { get; }
        II24ObjectSet II24Device.ObjectSet => ObjectSet;
    }
}
