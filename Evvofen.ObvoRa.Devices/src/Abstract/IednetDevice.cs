/*
 * Abstract base for Iednet devices that leaves IP, subnet, name, location and gateway access to
 * subclasses. Version and device-type checks both send a blocking RequestNetworkStatus to the IP
 * on a thread-pool thread. The MAC is read through an ARP lookup and cached in Mac. Reset sends a
 * ResetNode message and reports the device offline at once. The internal On* methods raise their
 * events without changing IsOnline.
 */
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Devices.Helpers;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System;
using System.Net;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Abstract
{
    public abstract class IednetDevice : IIednetDevice
    {
        #region IDevice

        public abstract SystemTypes SystemTypeID { get; }

        public abstract Task SetIPAsync(IPAddress ip);
        public abstract Task SetIPAsync(IPAddress ip, IPAddress subnetMask);
        public abstract Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway);
        public abstract Task SetSubnetMaskAsync(IPAddress subnetMask);
        public abstract Task<IPAddress> GetSubnetMaskAsync();

        public abstract Task<string> GetLocationAsync();
        public abstract Task SetLocationAsync(string location);
        public abstract Task<string> GetNameAsync();
        public abstract Task SetNameAsync(string name);

        public abstract Task SetGatewayAsync(IPAddress gateway);
        public abstract Task<IPAddress> GetGatewayAsync();

        public event EventHandler<CameOnlineEventArgs> CameOnline;
        public event EventHandler<CameOfflineEventArgs> CameOffline;
        public event EventHandler<RebootRequiredEventArgs> RebootRequired;
        public event EventHandler<IPChangedEventArgs> IPAddressChanged;

        private IPAddress _ip;
        public virtual IPAddress IP
        {
            get => _ip;
            set
            {
                // Unlike the I24 bases, the new address is stored before the event fires, so
                // handlers read the new IP and get the old one from the event args. The event is
                // raised only when both addresses are non-null and their strings differ.
                var oldIP = _ip;
                _ip = value;
                if(oldIP != null && value != null && oldIP.ToString() != value.ToString())
                    IPAddressChanged?.Invoke(this, new IPChangedEventArgs(this, oldIP));
            }
        }
        public virtual IPAddress SubnetMask { get; set; }
        public IPAddress BroadcastRange { get; set; }

        public virtual string Name { get; set; }
        public string Description { get; set; }
        public virtual string Location { get; set; }
        public virtual string Mac { get; set; }
        public virtual DeviceVersion Version { get; set; }

        /// <summary>
        /// This is not virtual. A null response throws at info.SoftwareVersion, while a null
        /// SoftwareVersion passes null to DeviceVersion.Parse.
        /// </summary>
        public Task<DeviceVersion> GetVersionAsync() => Task.Run( () =>
        {
            var info = new RequestNetworkStatus().Send( IP?.ToString(), this );
            Version = DeviceVersion.Parse( info.SoftwareVersion?.ToString() );
            return Version;
        } );

        public virtual async Task<string> GetMacAsync()
        {
            // The MAC is resolved from the current IP through ARP and stored in Mac.
            var tmp = await ArpHelper.GetMacAddressAsync( IP ).ConfigureAwait(false);
            Mac = tmp;
            return Mac;
        }

        public bool IsOnline { get; set; }
        public DateTime LastResponse { get; set; }
        public DateTime LastChange { get; set; }

        public virtual Task ResetAsync()
        {
            // The SendAsync task is not awaited, so CameOffline is raised and the method completes
            // without waiting for the send or seeing its errors.
            new ResetNode().SendAsync( IP?.ToString() );
            OnCameOffline();
            return Task.CompletedTask;
        }

        public IPAddress Gateway { get; set; }

        internal void OnRebootRequired( string reason )
        {
            RebootRequired?.Invoke( this, new RebootRequiredEventArgs( this, reason ) );
        }

        internal void OnCameOffline()
        {
            // Only the event is raised; IsOnline is left to whatever handles it.
            CameOffline?.Invoke( this, new CameOfflineEventArgs( this ) );
        }

        internal void OnCameOnline()
        {
            CameOnline?.Invoke( this, new CameOnlineEventArgs( this ) );
        }

        public virtual Task<bool> VerifyDeviceTypeAsync() => Task.Run( () =>
        {
            var resp = new RequestNetworkStatus().Send( IP?.ToString(), this );
            // The result is true only for a non-null response whose SystemType equals this
            // device's SystemTypeID, and any other reply yields false.
            return resp is not null && resp.SystemType == this.SystemTypeID;
        });
        #endregion
    }
}
