/*
 * Abstract base for devices that pair I24 object access with a Cobranet SNMP MIB. The constructor
 * builds and initializes the object set with this device and then creates a CobranetMib owned by
 * it. Most get and set calls pass the device either to I24Helper or to a MIB variable, and some of
 * them store the result in a matching property. MakePermanentAsync first writes persistence
 * settings that depend on the Cobranet module, then runs the device manager's default-data method
 * and waits two seconds. DHCP is reported as off, and requests to change it do nothing.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using System.Collections.Generic;
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.Helpers;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Microsoft.Win32.SafeHandles;

namespace Evvofen.ObvoRa.Devices.Abstract
{
    /// <summary>
    /// TObjectSet needs a parameterless constructor because the constructor creates it with new(),
    /// and the object set is tied to a DeviceManager that DeviceManager and MakePermanentAsync
    /// reach through it.
    /// </summary>
    public abstract class I24CobranetDevice<TObjectSet> : 
        II24Device<TObjectSet>,
        II24Device,
        IIednetDevice,
        IDevice,
        II24Destination,
        IRequiresMakePermanent,
        ICobranetDevice,
        ISnmpDevice,
        IDhcpEnabled
        where TObjectSet : II24ObjectSet<DeviceManager>, new()
    {
        public abstract SystemTypes SystemTypeID { get; }

        public abstract CobranetModule CobranetModule { get; }

        public abstract Task<bool> VerifyDeviceTypeAsync();

        protected IEnumerable<ICobranetReceiver> receivers;
        protected IEnumerable<ICobranetTransmitter> transmitters;

        public IEnumerable<ICobranetReceiver> Receivers => receivers;
        public IEnumerable<ICobranetTransmitter> Transmitters => transmitters;

        /// <summary>
        /// Starts at 0x7FF0, the same literal that SetDeviceHandleAsync passes as the current
        /// handle.
        /// </summary>
        public virtual ushort DeviceHandle { get; set; } = 0x7FF0;

        protected I24CobranetDevice() : base()
        {
            // The object set is created and initialized before Mib is assigned, so Mib is still
            // null while ObjectSet.Initialize runs with this device.
            ObjectSet = new TObjectSet();
            ObjectSet.Initialize( this );

            // MIB setup
            Mib = new CobranetMib
            {
                Owner = this
            };
        }

        public byte GroupNumber { get; set; }

        #region ISnmpDevice

        public DeviceVersion Version { get; set; }

        /// <summary>
        /// The blocking RequestNetworkStatus call runs on a thread-pool thread, and the parsed
        /// version is stored in Version. If IP is null, IP.ToString() throws inside the task.
        /// </summary>
        public virtual Task<DeviceVersion> GetVersionAsync() => Task.Run( () =>
        {
            var info = new Evvofen.Garrinor.Messages.Objects.NodeMonitor.RequestNetworkStatus().Send( IP.ToString(), this );
            Version = DeviceVersion.Parse( info.SoftwareVersion.ToString() );
            return Version;
        } );

        public event EventHandler<IPChangedEventArgs> IPAddressChanged;

        IPAddress _ip;
        public IPAddress IP
        {
            get => _ip;
            set
            {
                if( _ip != null && value != null && _ip.ToString() != value.ToString() )
                {
                    IPAddressChanged?.Invoke( this, new IPChangedEventArgs( this, _ip ) );
                }
                _ip = value;
            }
        }

        public IPAddress SubnetMask { get; set; }
        public IPAddress BroadcastRange { get; set; }

        #region I24Device

        public string Name { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string Mac { get; set; }

        public bool IsOnline { get; set; } = false;
        public DateTime LastResponse { get; set; } = DateTime.MinValue;
        public DateTime LastChange { get; set; } = DateTime.MinValue;

        public virtual Task SetIPAsync( IPAddress ip ) => SetIPAsync( ip, null );
        public virtual Task SetIPAsync( IPAddress ip, IPAddress subnetMask ) => I24Helper.SetIpAsync( this, ip, subnetMask );
        public Task SetIPAsync( IPAddress ip, IPAddress subnetMask, IPAddress gateway ) => I24Helper.SetIpAsync( this, ip, subnetMask, gateway );

        public virtual Task<IPAddress> GetSubnetMaskAsync() => I24Helper.GetSubnetMaskAsync( this );
        public virtual Task SetSubnetMaskAsync( IPAddress subnetMask ) => I24Helper.SetSubnetMaskAsync( this, subnetMask );

        public Task<string> GetNameAsync() => I24Helper.GetNameAsync( this );
        public virtual Task SetNameAsync( string name ) => I24Helper.SetNameAsync( this, name );
        public async Task<string> GetDescriptionAsync()
        {
            // The SysDescr value is cast to string and returned without updating Description.
            return (string)( await Mib.SysDescr.GetAsync().ConfigureAwait(false) );
        }
        public Task<string> GetLocationAsync() => I24Helper.GetLocationAsync( this );
        public virtual Task SetLocationAsync( string location ) => I24Helper.SetLocationAsync( this, location );
        public virtual async Task<string> GetMacAsync()
        {
            // The PhysicalAddress MIB value is stored in Mac before it is returned.
            Mac = (string)( await Mib.PhysicalAddress.GetAsync().ConfigureAwait( false ) );
            return Mac;
        }
        
        public event EventHandler<CameOnlineEventArgs> CameOnline;

        public event EventHandler<CameOfflineEventArgs> CameOffline;

        public event EventHandler<RebootRequiredEventArgs> RebootRequired;

        internal void OnCameOnline()
        {
            // IsOnline is set before the event fires, so handlers see the new state; OnCameOffline
            // follows the same order.
            IsOnline = true;
            CameOnline?.Invoke( this, new CameOnlineEventArgs( this ) );
        }

        internal void OnCameOffline()
        {
            IsOnline = false;
            CameOffline?.Invoke( this, new CameOfflineEventArgs( this ) );
        }

        internal void OnRebootRequired( string reason )
        {
            RebootRequired?.Invoke( this, new RebootRequiredEventArgs( this, reason ) );
        }

        public async Task ResetAsync()
        {
            // If the helper throws, the exception propagates and neither IsOnline nor CameOffline
            // changes.
            await I24Helper.ResetAsync( this ).ConfigureAwait( false );
            OnCameOffline();
        }

        public virtual Task GetTransportInfoAsync() => I24Helper.GetTransportInfoAsync( this );
        /// <summary>
        /// The literal 0x7FF0 is passed as the current handle regardless of the DeviceHandle
        /// property, and this call does not update that property.
        /// </summary>
        public virtual Task SetDeviceHandleAsync(ushort handle) => I24Helper.SetDeviceHandleAsync(this, 0x7FF0, handle);

        public TObjectSet ObjectSet { get; protected set; }
        II24ObjectSet II24Device.ObjectSet => ObjectSet;

        #endregion

        public async Task<TimeSpan> GetUptimeAsync()
        {
            return (TimeSpan)( await Mib.SysUpTime.GetAsync().ConfigureAwait( false ) );
        }

        #region A-Net specific requirements 

        #region A-Net MakePermanent implementation

        public Task SetPersistEnableAsync(bool isEnabled)
        {
            // The persistence flag is written to the MIB as the integer 1 or 0.
            return Mib.Persist.SetAsync( isEnabled ? 1 : 0 );
        }
        public async Task SetPersistAcknowledgeAsync()
        {
            await Mib.PersistAcknowledge.SetAsync( 1 ).ConfigureAwait(false);
            // After 1 is written, the value is polled up to five times with a 100 ms pause after
            // each non-zero read, stopping early when it reads 0. The method returns normally
            // after five tries even if the value never reaches 0.
            for( int i = 0; i < 5; i++ )
            {
                if( (int)( await Mib.PersistAcknowledge.GetAsync().ConfigureAwait( false ) ) == 0 ) break;
                await Task.Delay( 100 ).ConfigureAwait( false );
            }
        }

        public DeviceManager DeviceManager => ObjectSet.DeviceManager;
        
        public async Task MakePermanentAsync()
        {
            // CM1 turns persistence off, and CM2 turns it on and then acknowledges it. Any other
            // module value skips the MIB writes, but the default-data method below still runs.
            switch( CobranetModule )
            {
                case CobranetModule.CM1:
                    await SetPersistEnableAsync( false ).ConfigureAwait( false );
                    break;
                case CobranetModule.CM2:
                    await SetPersistEnableAsync( true ).ConfigureAwait( false );
                    await SetPersistAcknowledgeAsync().ConfigureAwait( false );
                    break;
            }

            await DeviceManager.SetDefaultDataMethod.ExecuteAsync().ConfigureAwait( false );
            // The method returns only after a fixed two-second pause following the default-data
            // call.
            await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait( false );
        }
        #endregion

        /// <summary>
        /// The explicit interface member exposes the same CobranetMib instance to ISnmpDevice
        /// callers as an SnmpMib.
        /// </summary>
        SnmpMib ISnmpDevice.Mib => Mib;

        public CobranetMib Mib { get; }

        #endregion
        #endregion

        #region II24Destination
        public IPAddress Gateway { get; set; }

        public Task SetGatewayAsync( IPAddress gateway ) => I24Helper.SetGatewayAsync( this, gateway );
        public Task<IPAddress> GetGatewayAsync() => I24Helper.GetGatewayAsync( this );
        #endregion
#region IDhcpEnabled
        /// <summary>
        /// The getter returns false, and the setter discards any value.
        /// </summary>
        public bool DhcpEnabled { get => false; set { } }

        public Task<bool> GetDhcpEnabledAsync() => Task.FromResult(false);
        public Task SetDhcpEnabledAsync(bool dhcpEnabled) => Task.CompletedTask;
        #endregion
    }
}
