using System;
using System.Net;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Devices.IPX.Messages;
using Evvofen.ObvoRa.Devices.IPX.Components;
using System.Threading;
using static Evvofen.ObvoRa.Logging.Logger;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.IPX
{
    /// <summary>
    /// Base class for IPX devices. It keeps two lazily opened, authenticated connections, one to
    /// the primary port and one to the firmware port. Each is rebuilt on demand under its own
    /// single-slot lock.
    /// </summary>
    public abstract class IPXConnectionDevice : IDisposable, IAuthorizable, IDevice, IDhcpEnabled,
        ISerialNumberIdentifiable
    {
        /// <summary>
        /// Pause in milliseconds between opening the firmware connection and starting its login.
        /// The primary connection waits 100 ms instead.
        /// </summary>
        private const int MagicDelayMs = 10;

        /// <summary>
        /// Single slot, so only one caller at a time can tear down and rebuild the firmware
        /// connection.
        /// </summary>
        private readonly SemaphoreSlim _firmwareConnectionLock = new SemaphoreSlim(1);

        /// <summary>
        /// Single slot, so only one caller at a time can tear down and rebuild the primary
        /// connection.
        /// </summary>
        private readonly SemaphoreSlim _primaryConnectionLock = new SemaphoreSlim(1);

        private bool _disposedValue;

        private IPXConnection _firmwareConnection;

        private string _password;

        private IPXConnection _primaryConnection;
        private string _username;

        /// <summary>
        ///     Stores an IP address that could be temporarily stored on the device without the Primary Connection to trigger a
        ///     reset
        /// </summary>
        protected IPAddress CachedIpUntilReset;

        /// <summary>
        ///     Default user name for the device.
        /// </summary>
        public abstract string DefaultUserName { get; }

        /// <summary>
        ///     Default password for the device.
        /// </summary>
        public abstract string DefaultPassword { get; }

        /// <summary>
        ///     Sets the instance name of the device.
        /// </summary>
        /// <param name="name">
        ///     Name
        /// </param>
        public abstract Task SetNameAsync(string name);

        /// <summary>
        ///     Attempts to verify the type of device firmware, mostly used for a sanity check
        /// </summary>
        /// <returns></returns>
        public abstract Task<bool> VerifyDeviceTypeAsync();

        /// <summary>
        ///     Gets the version of the device.
        /// </summary>
        /// <returns></returns>
        public abstract Task<DeviceVersion> GetVersionAsync();

        /// <summary>
        ///     Sets the IP address, subnet mask, and gateway for the device.
        ///     Specify <c>null</c> for any value you do not want to change.  The device will set a static IP address after this
        ///     method is invoked.
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="subnetMask"></param>
        /// <param name="gateway"></param>
        /// <returns></returns>
        public abstract Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway);

        /// <summary>
        ///     The MAC address of the device
        /// </summary>
        /// <returns></returns>
        public abstract Task<string> GetMacAsync();

        /// <summary>
        ///     Subnet mask
        /// </summary>
        /// <returns></returns>
        public abstract Task<IPAddress> GetSubnetMaskAsync();

        /// <summary>
        ///     Device instance name
        /// </summary>
        /// <returns></returns>
        public abstract Task<string> GetNameAsync();

        /// <summary>
        ///     Device serial number
        /// </summary>
        /// <returns></returns>
        public abstract Task<string> GetSerialNumberAsync();

        /// <summary>
        ///     Gets the gateway for the device
        /// </summary>
        /// <returns></returns>
        public abstract Task<IPAddress> GetGatewayAsync();

        /// <summary>
        ///     Sets the location of the device.  There is no ability to retrieve this, so the value is cached locally.
        /// </summary>
        /// <param name="location"></param>
        /// <exception cref="NotSupportedException">
        ///     If the IPX family of device does not support collecting its location value from
        ///     the device.
        /// </exception>
        public abstract Task SetLocationAsync(string location);

        /// <summary>
        ///     Gets whether or not the device will receive its address from a DHCP server
        /// </summary>
        /// <returns></returns>
        public abstract Task<bool> GetDhcpEnabledAsync();

        /// <summary>
        ///     Sets whether or not the device will receive its address from a DHCP server
        /// </summary>
        /// <param name="dhcpEnabled"></param>
        public abstract Task SetDhcpEnabledAsync(bool dhcpEnabled);

        /// <summary>
        ///     Internal static provider of IPX communication channels.  Default implementation is to immediately consume the
        ///     call for the app.
        /// </summary>
        public static IConnectionProvider ConnectionProvider { get; set; } = new PassThroughConnectionQueuer();

        /// <summary>
        /// Reports only the current primary connection and never opens one. It is false while none
        /// exists.
        /// </summary>
        public bool IsConnected => _primaryConnection?.Valid ?? false;

        protected Components.IPXAuthentication PrimaryAuthentication { get; set; }

        protected Components.IPXAuthentication FirmwareAuthentication { get; set; }

        public IPAddress IP
        {
            // A cached address, when present, wins over Ip until the setter or a sent reboot
            // clears it.
            get => CachedIpUntilReset ?? Ip;
            set
            {
                Ip = value;
                // Assigning an address drops any cached one, so the next connection goes to the
                // new address.
                CachedIpUntilReset = null;
            }
        }

        public IPAddress SubnetMask { get; set; }

        public IPAddress Gateway { get; set; }

        /// <summary>
        ///     The "instance name" of the device
        /// </summary>
        public string Name { get; set; }

        public async Task ResetAsync()
        {
            // A failure to connect or log in propagates from here. Only a failure while sending
            // the reboot is swallowed.
            var connection = await GetPrimaryConnectionAsync().ConfigureAwait(false);
            try
            {
                await connection.SendMessageAsync(SystemMessage.CreateReboot(), PrimaryAuthentication)
                    .ConfigureAwait(false);
                // The cached address is cleared only once the reboot message was sent without an
                // exception.
                CachedIpUntilReset = null;
            }
            catch
            {
            }
        }

        /// <summary>
        ///     The firmware version of the device.  This is populated by a call to <c>GetVersion</c>.
        /// </summary>
        public DeviceVersion Version { get; set; }

        /// <summary>
        ///     Fires when one of the IPX primary (7436) or firmware (1764) connections recieves a TCP connection event
        /// </summary>
        public event EventHandler<CameOnlineEventArgs> CameOnline;

        /// <summary>
        ///     Fires when the IPX primary (7436) connection recieves a TCP disconnect event
        /// </summary>
        public event EventHandler<CameOfflineEventArgs> CameOffline;

        /// <summary>
        ///     This event is fired when a setting is made that will require a reset.  Typically this isn't fired immediately and
        ///     is most commonly fired by a <c>SetIP</c> request.  This event should be defaulted to handle the reset when not
        ///     adding custom logic.
        /// </summary>
        public event EventHandler<RebootRequiredEventArgs> RebootRequired;

        /// <summary>
        ///     This event is fired when the IP address that the library has discovered for this device is updated by SetIP
        /// </summary>
        public event EventHandler<IPChangedEventArgs> IPAddressChanged;


        /// <summary>
        ///     Helper to get the description.  Not all IPX devices support this property.
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        ///     Settable location value
        /// </summary>
        public virtual string Location { get; set; }

        /// <summary>
        ///     MAC address of the device
        /// </summary>
        public string Mac
        {
            get => _mac;
            set
            {
                _mac = value;
                // Raised on every assignment, even when the value is unchanged.
                MacSetOneShot = true;
            }
        }

        /// <summary>
        ///     Gets whether or not the device has been detected as being online.
        /// </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        ///     Gets the timestamp of the last known response from the device.
        /// </summary>
        public DateTime LastResponse { get; set; }

        /// <summary>
        ///     Gets the timestamp of when the status of IsOnline last changed.
        /// </summary>
        public DateTime LastChange { get; set; }

        /// <summary>
        ///     Calls SetIPAsync(ip, null, null) leaving the subnet mask and gateway at current values.
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public Task SetIPAsync(IPAddress ip)
        {
            return SetIPAsync(ip, null, null);
        }

        /// <summary>
        ///     Calls SetIPAsync(ip, subnetMask, null) leaving the gateway at its current value.
        ///     If a Gateway value is supplied in this request the device will likely throw a firmware error instead of updating
        ///     the value.
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="subnetMask"></param>
        /// <returns></returns>
        public Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
        {
            return SetIPAsync(ip, subnetMask, null);
        }

        /// <summary>
        ///     Sets only the subnet mask for the device.  There is no assurance that the gateway will remain unchanged.  If you
        ///     need to edit both values separately, you should call <c>GetGatewayAsync</c> to get the current IP
        ///     then use that value for the second call to <c>SetGateway</c>
        /// </summary>
        /// <param name="subnetMask"></param>
        /// <returns></returns>
        public Task SetSubnetMaskAsync(IPAddress subnetMask)
        {
            return SetIPAsync(null, subnetMask, null);
        }

        /// <summary>
        ///     Sets only the gateway address for the device.
        ///     If you supply a subnet mask along with your gateway value, the gateway value will be the only thing changed.
        /// </summary>
        /// <param name="gateway"></param>
        /// <returns></returns>
        public Task SetGatewayAsync(IPAddress gateway)
        {
            return SetIPAsync(null, null, gateway);
        }

        /// <summary>
        ///     Gets the cached Location value for this IPX device.
        /// </summary>
        /// <returns></returns>
        public Task<string> GetLocationAsync()
        {
            // No device round trip. This returns the local value, which is null until Location is
            // set.
            return Task.FromResult(Location);
        }

        public string SerialNumber { get; protected set; }

        public string Username
        {
            get
            {
                // A null, empty or whitespace name falls back to DefaultUserName. The fallback is
                // stored, so later reads return it directly.
                if (string.IsNullOrWhiteSpace(_username)) _username = DefaultUserName;

                return _username;
            }
            set => _username = value;
        }

        public string Password
        {
            get
            {
                // Same fallback rule as Username, using DefaultPassword.
                if (string.IsNullOrWhiteSpace(_password)) _password = DefaultPassword;

                return _password;
            }
            set => _password = value;
        }

        /// <summary>
        ///     Gets whether or not the username/password combination was accepted on the last login.
        /// </summary>
        public bool IsAuthorized { get; private set; }

        /// <summary>
        /// Every exception is swallowed, so the result is the last known IsAuthorized. If a valid
        /// primary connection already exists, nothing is sent and the earlier value is returned. A
        /// connect failure before login leaves the earlier value unchanged.
        /// </summary>
        public async Task<bool> LogInAsync()
        {
            try
            {
                await GetPrimaryConnectionAsync();
            }
            catch
            {
                // do nothing
            }

            return IsAuthorized;
        }

        public Task LogOutAsync()
        {
            // The disconnect helpers unhook the handlers before disconnecting, so logging out
            // raises no CameOffline.
            DisconnectPrimaryConnection();
            DisconnectFirmwareConnection();
            IsAuthorized = false;
            return Task.CompletedTask;
        }

        public bool DhcpEnabled { get; set; }

        public virtual void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposedValue makes repeat calls no-ops. The finalizer runs the same cleanup, since
        /// disposing is not consulted. Exceptions while disposing are swallowed.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                _disposedValue = true;
                try
                {
                    _primaryConnection?.Dispose();
                    _primaryConnection = null;
                    _firmwareConnection?.Dispose();
                    _firmwareConnection = null;
                }
                catch
                {
                }
            }
        }

        /// <exclude />
        [SuppressMessage("ReSharper", "EmptyDestructor", Justification = "For subclasses")]
        ~IPXConnectionDevice()
        {
            Dispose(false);
        }

        /// <summary>
        ///     Clears the device's configuration of all added passwords and changes made to the default values
        ///     such that the behavior of the DUT should be identical to a device in a new packaging. No data can be retrieved from
        ///     the DUT after a call to Reset To Factory Defaults.
        /// </summary>
        /// <returns></returns>
        public async Task ResetToFactoryDefaultsAsync()
        {
            var connection = await GetPrimaryConnectionAsync().ConfigureAwait(false);
            // A failure to send the factory reset propagates to the caller. Only the reboot that
            // follows is allowed to fail silently.
            await connection.SendMessageAsync(SystemMessage.CreateFactoryReset(), PrimaryAuthentication)
                .ConfigureAwait(false);
            // Two-second pause after the factory reset message before asking for a reboot.
            await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
            try
            {
                await ResetAsync().ConfigureAwait(false);
            }
            catch
            {
            } // ignore this since the device is likely doing stuff here
        }

        protected virtual void OnCameOnline(CameOnlineEventArgs e)
        {
            CameOnline?.Invoke(this, e);
        }

        protected virtual void OnCameOffline(CameOfflineEventArgs e)
        {
            CameOffline?.Invoke(this, e);
        }

        /// <summary>
        /// The handlers stay attached to the disposed object, but the field is cleared, so the next
        /// GetPrimaryConnectionAsync opens a fresh connection. CameOffline is raised on the
        /// connection's event thread.
        /// </summary>
        private void PrimaryConnection_Disconnected(object sender, EventArgs e)
        {
            Warning("Connection closed for {IP}", LogParams(IP));
            _primaryConnection?.Dispose();
            _primaryConnection = null;
            OnCameOffline(new CameOfflineEventArgs(this));
        }

        private void FirmwareConnection_Disconnected(object sender, EventArgs e)
        {
            Warning("Firmware Connection closed for {IP}", LogParams(IP));
            // Teardown runs on the thread pool rather than inside the connection's own event
            // callback. The task is deliberately not awaited. Only the connection that raised the
            // event is torn down; a newer one built meanwhile is kept.
            Task.Run(() =>
            {
                if (!(sender is IPXConnection connection) ||
                    Interlocked.CompareExchange(ref _firmwareConnection, null, connection) != connection) return;
                try
                {
                    connection.Connected -= FirmwareConnection_Connected;
                    connection.Disconnected -= FirmwareConnection_Disconnected;
                    connection.Errored -= FirmwareConnection_Errored;
                    connection.Disconnect();
                    connection.Dispose();
                }
                catch (Exception ex)
                {
                    Exception(ex);
                }
            }).Forget();
        }


        private void PrimaryConnection_Connected(object sender, EventArgs e)
        {
            Verbose("Connection created for {IP}", LogParams(IP));
            // CameOnline is raised on a thread-pool task so subscribers cannot block the
            // connection's event. Exceptions from handlers are not observed. The firmware
            // connection raises the same event, so subscribers can see it twice per device.
            Task.Factory.StartNew(() => { OnCameOnline(new CameOnlineEventArgs(this)); }).ConfigureAwait(false);
        }

        private void FirmwareConnection_Connected(object sender, EventArgs e)
        {
            Verbose("Firmware Connection created for {IP}", LogParams(IP));
            Task.Factory.StartNew(() => { OnCameOnline(new CameOnlineEventArgs(this)); }).ConfigureAwait(false);
        }

        private void PrimaryConnection_Errored(object sender, ErrorEventArgs e)
        {
            Error("Error in connection for {IP}: {ErrorMessage}", LogParams(IP, e.ErrorMessage));
        }

        private void FirmwareConnection_Errored(object sender, ErrorEventArgs e)
        {
            Error("Error in firmware connection for {IP}: {ErrorMessage}", LogParams(IP, e.ErrorMessage));
        }

        protected virtual void OnIpAddressChanged(IPChangedEventArgs e)
        {
            IPAddressChanged?.Invoke(this, e);
        }

        protected virtual void OnRebootRequired(RebootRequiredEventArgs e)
        {
            RebootRequired?.Invoke(this, e);
        }

        /// <summary>
        ///     Disconnects the connection on the <see cref="IPXConnection" /> port 7436.
        /// </summary>
        private void DisconnectPrimaryConnection()
        {
            try
            {
                if (_primaryConnection != null)
                {
                    // Handlers are removed before Disconnect so the Disconnected handler does not
                    // fire: no CameOffline and no second disposal. The field is nulled in finally
                    // even if disconnecting throws.
                    _primaryConnection.Connected -= PrimaryConnection_Connected;
                    _primaryConnection.Disconnected -= PrimaryConnection_Disconnected;
                    _primaryConnection.Errored -= PrimaryConnection_Errored;
                    _primaryConnection.Disconnect();
                    _primaryConnection.Dispose();
                }
            }
            catch (Exception ex)
            {
                Exception(ex);
            }
            finally
            {
                _primaryConnection = null;
            }
        }

        /// <summary>
        ///     Disconnects the connection on the <see cref="IPXConnection" /> port 1764.
        /// </summary>
        private void DisconnectFirmwareConnection()
        {
            try
            {
                if (_firmwareConnection != null)
                {
                    // Same ordering as the primary teardown: unhook first, then disconnect, and
                    // always null the field.
                    _firmwareConnection.Connected -= FirmwareConnection_Connected;
                    _firmwareConnection.Disconnected -= FirmwareConnection_Disconnected;
                    _firmwareConnection.Errored -= FirmwareConnection_Errored;
                    _firmwareConnection.Disconnect();
                    _firmwareConnection.Dispose();
                }
            }
            catch (Exception ex)
            {
                Exception(ex);
            }
            finally
            {
                _firmwareConnection = null;
            }
        }

        /// <summary>
        ///     Creates a connection to the firmware port of the IPX (usually port 1764)
        /// </summary>
        /// <returns></returns>
        protected internal async Task<IPXConnection> GetFirmwareConnectionAsync()
        {
            // Fast path without the lock. It hands back an existing valid connection and does not
            // touch LastAccessTime.
            if (_firmwareConnection?.Valid ?? false) return _firmwareConnection;
            // Waits at most ConnectionTimeout for the lock and fails with TimeoutException if
            // another caller still holds it.
            if (!await _firmwareConnectionLock.WaitAsync(ConnectionTimeout).ConfigureAwait(false))
                return await Task.FromException<IPXConnection>(new TimeoutException()).ConfigureAwait(false);
            try
            {
                _firmwareConnection?.Dispose();
                _firmwareConnection = null;
                var readIpAddress = IP;
                // Connects to the cached address when one is set, otherwise to Ip.
                if (CachedIpUntilReset != null) readIpAddress = CachedIpUntilReset;
                _firmwareConnection = ConnectionProvider.GetConnection(new IPEndPoint(readIpAddress,
                    IPXHelpers.FirmwarePort));
                _firmwareConnection.Connected += FirmwareConnection_Connected;
                _firmwareConnection.Disconnected += FirmwareConnection_Disconnected;
                _firmwareConnection.Errored += FirmwareConnection_Errored;
                if (ConnectionTimeout > TimeSpan.Zero)
                    await _firmwareConnection.ConnectAsync(ConnectionTimeout).ConfigureAwait(false);
                else
                    await _firmwareConnection.ConnectAsync().ConfigureAwait(false);
                await Task.Delay(MagicDelayMs).ConfigureAwait(false);
                FirmwareAuthentication = new Components.IPXAuthentication(_firmwareConnection);
                // A rejected login throws. Unlike the primary path, IsAuthorized is left
                // untouched. The last six MAC digits are sent as part of the login.
                if (!await FirmwareAuthentication.LoginAsync(Username, Password, PublicKeyPem, GetMacLastSix())
                    .ConfigureAwait(false)) throw new InvalidOperationException("Authorization failed");
                // The Disconnected handler can null the field through its background teardown
                // while connecting or logging in. That case is reported as a timeout.
                if (_firmwareConnection == null)
                    return await Task.FromException<IPXConnection>(
                            new TimeoutException(
                                $"Could not establish firmware connection with the IPX at {IP}."))
                        .ConfigureAwait(false);
                _firmwareConnection.LastAccessTime = DateTime.Now;
                return _firmwareConnection;
            }
            catch (Exception ex)
            {
                // Logged, then returned as a faulted task. The lock is still released in finally.
                Exception(ex);
                return await Task.FromException<IPXConnection>(ex).ConfigureAwait(false);
            }
            finally
            {
                _firmwareConnectionLock.Release();
            }
        }

        /// <summary>
        ///     A timespan to use when checking connection timeouts.
        /// </summary>
        private TimeSpan ConnectionTimeout => TimeSpan.FromSeconds(Math.Max(ConnectionTimeoutSeconds, 15));

        /// <summary>
        /// Key text passed to both the primary and the firmware login.
        /// </summary>
        protected string PublicKeyPem;

        /// <summary>
        /// Backing address for IP. Writing it directly does not clear CachedIpUntilReset.
        /// </summary>
        protected IPAddress Ip;

        /// <summary>
        /// Shared by all devices. Values under 15 have no effect: 5 gives a 15 s timeout, 30 gives
        /// 30 s.
        /// </summary>
        public static int ConnectionTimeoutSeconds { get; set; } = 5;

        /// <summary>
        ///     Creates a connection to the PRIMARY_PORT of the IPX (usually port 7436)
        /// </summary>
        /// <returns></returns>
        protected internal async Task<IPXConnection> GetPrimaryConnectionAsync()
        {
            if (_primaryConnection?.Valid ?? false) return _primaryConnection;
            if (!await _primaryConnectionLock.WaitAsync(ConnectionTimeout).ConfigureAwait(false))
                return await Task.FromException<IPXConnection>(new TimeoutException()).ConfigureAwait(false);
            try
            {
                _primaryConnection?.Dispose();
                _primaryConnection = null;
                var readIpAddress = IP;
                if (CachedIpUntilReset != null) readIpAddress = CachedIpUntilReset;
                // The local conn keeps the reference even if PrimaryConnection_Disconnected or
                // LogOutAsync nulls the field meanwhile.
                var conn = _primaryConnection = ConnectionProvider.GetConnection(
                    new IPEndPoint(readIpAddress, IPXHelpers.PrimaryPort));
                conn.Connected += PrimaryConnection_Connected;
                conn.Disconnected += PrimaryConnection_Disconnected;
                conn.Errored += PrimaryConnection_Errored;
                if (ConnectionTimeout > TimeSpan.Zero)
                    await conn.ConnectAsync(ConnectionTimeout).ConfigureAwait(false);
                else
                    await conn.ConnectAsync().ConfigureAwait(false);
                await Task.Delay(100).ConfigureAwait(false);
                PrimaryAuthentication = new Components.IPXAuthentication(conn);

                if (!await PrimaryAuthentication.LoginAsync(Username, Password, PublicKeyPem, GetMacLastSix())
                        .ConfigureAwait(false))
                {
                    // Set false on rejected credentials. It becomes true only after a successful
                    // login.
                    IsAuthorized = false;
                    throw new InvalidOperationException("Authorization failed");
                }

                IsAuthorized = true;
                // A null field here means the connection was dropped or logged out during connect
                // or login. That is reported as a timeout.
                if (_primaryConnection == null)
                    return await Task.FromException<IPXConnection>(
                            new TimeoutException(
                                $"Could not establish connection with the IPX at {IP}."))
                        .ConfigureAwait(false);
                conn.LastAccessTime = DateTime.Now;
                return conn;
            }
            catch (Exception ex)
            {
                Exception(ex);
                return await Task.FromException<IPXConnection>(ex).ConfigureAwait(false);
            }
            finally
            {
                // Released on every path, including failures, so a failed attempt does not block
                // later callers.
                _primaryConnectionLock.Release();
            }
        }

        /// <summary>
        /// Removes ':' and ' ' separators and returns characters 6 to 11 in lowercase. For example,
        /// "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E" and then "3c4d5e". A null or empty Mac gives
        /// an empty string. Fewer than 12 characters after removing separators throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetMacLastSix()
        {
            if (string.IsNullOrEmpty(Mac)) return string.Empty;
            var mac = Mac.Split(':', ' ');
            return string.Join("", mac).Substring(6, 6).ToLower();
        }

        /// <summary>
        ///     Stores a value for the MAC address
        /// </summary>
        private string _mac;

        /// <summary>
        ///     Write this value to get an update from <c>GetMacAsync</c> in order to update the local value
        /// </summary>
        protected bool MacSetOneShot;
    }
}
