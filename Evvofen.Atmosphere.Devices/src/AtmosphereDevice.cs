using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.Atmosphere.Devices.Accessories;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Logging;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json.Linq;
using StreamJsonRpc;
using static System.String;

namespace Evvofen.Atmosphere.Devices
{
	/// <summary>
	/// Base class for all Atmosphere devices.
	/// Used to communicate to this device type using its WebSocket JSON-RPC communication interface.
	/// </summary>
	public abstract class AtmosphereDevice : IRequiresInitialization, IDevice, IWebConfigurable, IUptimeTrackable, IDhcpEnabled, IFactoryResettable, IFactorySoftResettable, ILocatable, IContainsSubunits<AtmosphereAccessory>, IContainsSubunits, IFirmwareFileUpdatable, IDisposable
	{
		#region Fields

		private ClientWebSocket _client;
		private JsonRpc _rpc;
		private readonly AsyncSemaphore _initializeSemaphore = new AsyncSemaphore(1);
		#endregion

		#region Properties

		/// <summary>
		/// Gets the expected model when the driver tries to verify device type
		/// </summary>
		protected abstract string ExpectedModel { get; }

		/// <summary>
		/// Gets whether the current session is authorized to communicate with the device.
		/// </summary>
		protected bool Authorized { get; private set; }
		#endregion


		#region IDhcpEnabled

		/// <summary>
		/// Asynchronously determines if the device is currently using a dynamically assigned IP address.
		/// </summary>
		/// <returns>Whether the device network settings is a DHCP (dynamically assigned IP address)</returns>
		public async Task<bool> GetDhcpEnabledAsync()
		{
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			foreach (var msg in await SendMessageAsync<ObjectMessage[]>(connection, "get", new ObjectMessage { obj = "Network Settings", param = "Wired Addressing Mode" }).ConfigureAwait(false))
			{
				if (msg.val.HasValue)
				{
					// A value of 0 means DHCP and any other value means static, matching the 0/1
					// mapping in SetDhcpEnabledAsync.
					return DhcpEnabled = Math.Abs(msg.val.Value - 0) < double.Epsilon;
				}
			}
			// DhcpEnabled keeps its cached value when no message carries a value.
			return false;
		}

		/// <summary>
		/// Toggles DHCP Enabled mode on or off.
		/// </summary>
		/// <param name="dhcpEnabled">Whether DHCP should be enabled</param>
		/// <returns></returns>
		public async Task SetDhcpEnabledAsync(bool dhcpEnabled)
		{
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			await SendMessageAsync(connection, "set", new ObjectMessage { obj = "Network Settings", param = "Wired Addressing Mode", val = dhcpEnabled ? 0 : 1 }).ConfigureAwait(false);
			// The reboot event depends on the cached DhcpEnabled, which is only as current as the
			// last get or set.
			if (DhcpEnabled != dhcpEnabled)
			{
				DhcpEnabled = dhcpEnabled;
				OnRebootRequired(new RebootRequiredEventArgs(this, "Dhcp enabled was changed"));
			}
		}

		/// <summary>
		/// Gets whether the network settings are using Dynamic (DHCP) assignment 
		/// </summary>
		public bool DhcpEnabled { get; set; }
		#endregion

		#region IFactoryResettable

		/// <summary>
		/// Causes the device to reset its settings back to the factory defaults asynchronously.  
		/// A hard reset usually starts the device, which can take up to several minutes
		/// </summary>
		/// <returns></returns>
		public async Task ResetToFactoryDefaultsAsync()
		{
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			await SendMessageAsync(connection, "set", new ObjectMessage { obj = "System Info", param = "Factory Reset", val = 1 }).ConfigureAwait(false);
			// The device reboots after a hard reset, so it is reported offline right away. The
			// connection itself is not torn down here.
			OnCameOffline(new CameOfflineEventArgs(this));
		}
		#endregion

		#region IFactorySoftResettable

		/// <summary>
		/// Causes the device to softly reset its settings back to the factory defaults asynchronously.
		/// A soft reset returns the device to the factory default state without the need to reboot.  Some
		/// properties do not change, such as the FIPs location
		/// </summary>
		/// <returns></returns>
		public async Task SoftResetToFactoryDefaultsAsync()
		{
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			await SendMessageAsync(connection, "set", new ObjectMessage { obj = "System Info", param = "Soft Factory Reset", val = 1 }).ConfigureAwait(false);
			// A soft reset keeps the device reachable, so only a reboot-required event is raised.
			OnRebootRequired(new RebootRequiredEventArgs(this, "Soft factory reset"));
		}
		#endregion

		#region ILocatable

		/// <summary>
		/// Gets whether LED locate / identification is enabled on this device
		/// </summary>
		public bool LocateEnabled
		{
			// Returns false when no front panel accessory is loaded. The async locate methods
			// throw in that case instead.
			get { return GetFrontPanel()?.LocateEnabled ?? false; }
		}

		/// <summary>
		/// Gets whether LED locate / identification is enabled on this device
		/// </summary>
		public Task<bool> GetLocateEnabledAsync()
		{
			return (GetFrontPanel() ?? throw new InvalidOperationException("No front panel accessory")).GetLocateEnabledAsync();
		}

		/// <summary>
		/// Sets LED locate / identification on or off
		/// </summary>
		/// <param name="enabled">Locate On / Off</param>
		/// <param name="timeout">Optional time to disable the locate after the setting is changed</param>
		/// <returns></returns>
		public Task SetLocateEnabledAsync(bool enabled, TimeSpan? timeout = default)
		{
			return (GetFrontPanel() ?? throw new InvalidOperationException("No front panel accessory")).SetLocateEnabledAsync(enabled, timeout);
		}
		#endregion

		#region INetConfigurable

		/// <summary>
		/// Gets or sets the IP address of the device on the network.
		/// </summary>
		public IPAddress IP { get; set; }

		/// <summary>
		/// Gets or sets the subnet mask of the IP address
		/// </summary>
		public IPAddress SubnetMask { get; set; }

		/// <summary>
		/// Gets or sets the IP address of the gateway to use.
		/// </summary>
		public IPAddress Gateway { get; set; }

		/// <summary>
		/// Sets the IP address of the device asynchronously.
		/// </summary>
		/// <param name="ip">The new IP to set for the device</param>
		/// <returns>An async task so the method can be awaited (executed asynchronously)</returns>
		public Task SetIPAsync(IPAddress ip)
		{
			return SetIPAsync(ip, SubnetMask, Gateway);
		}


		public async Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
		{
			// Refreshes the cached SubnetMask from the device so that the change checks below
			// compare against the device's current value.
			await GetSubnetMaskAsync().ConfigureAwait(false);
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			await SendMessageAsync(connection,
				"set",
				new[] {
					new ObjectMessage { obj = "Network Settings", param = "Wired Static IP Address", str = ip.ToString() },
					new ObjectMessage { obj = "Network Settings", param = "Wired CIDR", val = GetNumBitsFromNetmask(subnetMask) }
				}).ConfigureAwait(false);
			if (!Equals(IP, ip))
			{
				IP = ip;
				OnRebootRequired(new RebootRequiredEventArgs(this, "IP was set"));
			}

			if (!Equals(SubnetMask, subnetMask))
			{
				SubnetMask = subnetMask;
				OnRebootRequired(new RebootRequiredEventArgs(this, "Subnet mask was set"));
			}
		}


		public async Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
		{
			// Refreshes the cached mask and gateway so that the reboot events fire only for real
			// changes. When called through SetIPAsync(ip), the arguments were already read from
			// the cache before this refresh.
			await GetSubnetMaskAsync().ConfigureAwait(false);
			await GetGatewayAsync().ConfigureAwait(false);
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			var messages = new List<ObjectMessage> {
				new ObjectMessage { obj = "Network Settings", param = "Wired Static IP Address", str = ip.ToString() },
				new ObjectMessage { obj = "Network Settings", param = "Wired Default Gateway", str = gateway?.ToString() ?? "0.0.0.0" }
			};
			// A null mask leaves the device's CIDR unchanged and raises no subnet change event.
			if (subnetMask != null)
			{
				messages.Add(new ObjectMessage { obj = "Network Settings", param = "Wired CIDR", val = GetNumBitsFromNetmask(subnetMask) });
			}
			await SendMessageAsync(connection, "set", messages.ToArray()).ConfigureAwait(false);
			if (!Equals(IP, ip))
			{
				IP = ip;
				OnRebootRequired(new RebootRequiredEventArgs(this, "IP was set"));
			}
			if (subnetMask != null && !Equals(SubnetMask, subnetMask))
			{
				SubnetMask = subnetMask;
				OnRebootRequired(new RebootRequiredEventArgs(this, "Subnetmask was set"));
			}
			if (!Equals(Gateway, gateway))
			{
				Gateway = gateway;
				OnRebootRequired(new RebootRequiredEventArgs(this, "Gateway was set"));
			}
		}

		private static int GetNumBitsFromNetmask(IPAddress subnetMask)
		{
			var value = subnetMask?.Address;
			var bits = 0;
			for (var i = 0; i < 32; i++)
			{
				var id = 1 << i;
				var and = id & value;
				if (and > 0)
				{
					bits++;
				}
			}
			return bits;
		}

		/// <summary>
		/// Sets the subnet mask of the device's current IP address
		/// </summary>
		/// <param name="subnetMask">The new subnet mask to set </param>
		/// <returns>An async task so the method can be awaited (executed asynchronously)</returns>
		public Task SetSubnetMaskAsync(IPAddress subnetMask)
		{
			return SetIPAsync(IP, subnetMask);
		}

		/// <summary>
		/// Sets the gateway IP address of the device asynchronously.
		/// </summary>
		/// <param name="gateway">The gateway IP address to set</param>
		/// <returns>An async task so the method can be awaited (executed asynchronously)</returns>
		public Task SetGatewayAsync(IPAddress gateway)
		{
			return SetIPAsync(IP, SubnetMask, gateway);
		}
		#endregion


		#region IIdentifiable

		/// <summary>
		/// Gets the MAC address of the device asynchronously.
		/// </summary>
		/// <returns>The MAC address of the device</returns>
		public async Task<string> GetMacAsync()
		{
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			var objects = await SendMessageAsync<ObjectMessage[]>(connection, "get", new ObjectMessage { obj = "System Info", param = "MAC Address" }).ConfigureAwait(false);
			// An empty reply yields null, which also overwrites the cached Mac. The same holds for
			// Location and Name below.
			var retVal = objects.FirstOrDefault()?.str;
			Mac = retVal;
			return retVal;
		}

		/// <summary>
		/// Gets the location of the device asynchronously.
		/// </summary>
		/// <returns>Gets the user-configured "location" of the device</returns>
		public async Task<string> GetLocationAsync()
		{
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			var objects = await SendMessageAsync<ObjectMessage[]>(connection, "get", new ObjectMessage { obj = "Project Info", param = "Project Notes" }).ConfigureAwait(false);
			var retVal = objects.FirstOrDefault()?.str;
			Location = retVal;
			return retVal;
		}

		/// <summary>
		/// Gets the name of the device asynchronously.
		/// </summary>
		/// <returns>Gets the user-configured "name" of the device</returns>
		public async Task<string> GetNameAsync()
		{
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			var objects = await SendMessageAsync<ObjectMessage[]>(connection, "get", new ObjectMessage { obj = "Project Info", param = "Project Name" }).ConfigureAwait(false);
			var retVal = objects.FirstOrDefault()?.str;
			Name = retVal;
			return retVal;
		}

		/// <summary>
		/// Gets the subnet mask of the device asynchronously
		/// </summary>
		/// <returns></returns>
		public async Task<IPAddress> GetSubnetMaskAsync()
		{
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			foreach (var message in await SendMessageAsync<ObjectMessage[]>(connection, "get", new ObjectMessage { obj = "Network Settings", param = "Wired CIDR" }).ConfigureAwait(false))
			{
				if (message.val.HasValue)
				{
					// Sets the top N bits of a 32-bit mask. For example, CIDR 24 gives 0xFFFFFF00.
					// The (uint) cast stops 1 << 31, a negative int, from sign-extending into the
					// upper bits of the long.
					long num = 0;
					for (var i = 0; i < message.val.Value; i++)
					{
						num |= (uint)(1 << (31 - i));
					}
					// On a little-endian host the first four bytes are the low word in reverse
					// order. Reversing them gives network order, so 0xFFFFFF00 becomes
					// 255.255.255.0.
					IPAddress subnet = new IPAddress(BitConverter.GetBytes(num).Take(4).Reverse().ToArray());
					return SubnetMask = subnet;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the gateway IP address asynchronously
		/// </summary>
		/// <returns></returns>
		public async Task<IPAddress> GetGatewayAsync()
		{
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			foreach (var message in await SendMessageAsync<ObjectMessage[]>(connection, "get", new ObjectMessage { obj = "Network Settings", param = "Wired Default Gateway" }).ConfigureAwait(false))
			{
				if (IPAddress.TryParse(message.str, out var gateway))
				{
					return Gateway = gateway;
				}
			}
			// Returns IPAddress.Any when no reply parses, without changing the cached Gateway.
			return IPAddress.Any;
		}

		/// <summary>
		/// Sets the Location property of the device asynchronously
		/// </summary>
		/// <param name="location">An arbitrary string to use as the location (keep it short as possible)</param>
		/// <returns>An async task so the method can be awaited (executed asynchronously)</returns>
		public async Task SetLocationAsync(string location)
		{
			var connection = await GetConnectionAsync();
			await SendMessageAsync(connection, "set", new ObjectMessage {obj = "Project Info", param = "Project Notes", str = location }).ConfigureAwait(false);
			Location = location;
		}

		/// <summary>
		/// Sets the Name property of the device asynchronously
		/// </summary>
		/// <param name="name">An arbitrary string to use as the name of the device (keep it short as possible)</param>
		/// <returns>An async task so the method can be awaited (executed asynchronously)</returns>
		public async Task SetNameAsync(string name)
		{
			var connection = await GetConnectionAsync();
			await SendMessageAsync(connection, "set", new ObjectMessage {obj = "Project Info", param = "Project Name", str = name }).ConfigureAwait(false);
			Name = name;
		}

		/// <summary>
		/// Gets a Boolean value asynchronously indicating if the device verifies as the
		/// specific device model it claims to be.
		/// </summary>
		/// <returns></returns>
		public async Task<bool> VerifyDeviceTypeAsync()
		{
			var connection = await GetConnectionAsync();
			foreach (var message in await SendMessageAsync<ObjectMessage[]>(connection, "get", new ObjectMessage { obj = "System Info", param = "Model" }).ConfigureAwait(false))
			{
				// The first non-blank model decides, and the comparison with ExpectedModel is
				// exact and case-sensitive.
				if (!IsNullOrWhiteSpace(message.str))
				{
					return message.str == ExpectedModel;
				}
			}
			return false;
		}

		#endregion

		#region IRequiresReboot

		/// <summary>
		/// Causes the device to reset itself asynchronously
		/// </summary>
		/// <returns>An async task so the method can be awaited (executed asynchronously)</returns>
		public async Task ResetAsync()
		{
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			await SendMessageAsync(connection, "set", new ObjectMessage { obj = "System Info", param = "Reboot", val = 1 }).ConfigureAwait(false);
			OnCameOffline(new CameOfflineEventArgs(this));
		}

		#endregion
		#region IContainsSubunits

		/// <summary>
		/// Gets the list of subunits (accessories) located on the device
		/// </summary>
		public IList<ISubunit> SubUnits { get; } = new List<ISubunit>();

		/// <inheritdoc />
		IEnumerable<AtmosphereAccessory> IContainsSubunits<AtmosphereAccessory>.SubUnits => SubUnits.OfType<AtmosphereAccessory>();
		#endregion

		#region IVersioned

		/// <summary>
		/// Gets the version of the currently running firmware on the device asynchronously.
		/// </summary>
		/// <returns>The version</returns>
		public async Task<DeviceVersion> GetVersionAsync()
		{
			var connection = await GetConnectionAsync().ConfigureAwait(false);
			return DeviceVersion.Parse((await SendMessageAsync<ObjectMessage[]>(connection, "get", new ObjectMessage { obj = "System Info", param = "Firmware Version" }).ConfigureAwait(false)).FirstOrDefault()?.str);
		}
		#endregion
		#region IDevice

		/// <summary>
		/// Gets the name of the device.  This is a user-configurable name wherein you could distinguish
		/// this device from other devices of the same type on the network.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets the description of the device.  This is not configured by the user, it is a static
		/// value pertaining to this device type.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets the location of this device.  This is a user-configurable location wherein you could
		/// distinguish this device from other devices of the same type on the network.
		/// </summary>
		public string Location { get; set; }

		/// <summary>
		/// Gets the MAC address of the device. The Mac address is a hardware address that should
		/// never change.
		/// </summary>
		public string Mac { get; set; }

		/// <summary>
		/// Gets or sets whether the device is online.  This property is set by the
		/// library using heartbeat communication or communication errors.  This property
		/// CAN be overridden by inheriting classes for a different behavior.
		/// </summary>
		public bool IsOnline { get; set; }

		/// <summary>
		/// Gets or sets the last heartbeat or query to the device.  This property is set by the
		/// library using heartbeat communication or communication errors.
		/// </summary>
		public DateTime LastResponse { get; set; }

		/// <summary>
		/// Gets or sets the last heartbeat or query to the device.  This property is set by the
		/// library using heartbeat communication or communication errors.
		/// </summary>
		public DateTime LastChange { get; set; }

		/// <summary>
		/// Gets or sets the version of the firmware or device
		/// </summary>
		public DeviceVersion Version { get; set; }

		/// <summary>
		/// Fires when a device is detected online
		/// </summary>
		public event EventHandler<CameOnlineEventArgs> CameOnline;

		/// <summary>
		/// Fires when an operation determines the device is not responding.
		/// </summary>
		public event EventHandler<CameOfflineEventArgs> CameOffline;

		/// <summary>
		/// Fires when a method is called that requires a reboot of the device 
		/// </summary>
		public event EventHandler<RebootRequiredEventArgs> RebootRequired;

		/// <summary>
		/// Fires when the IP address of a device is changed
		/// </summary>
		public event EventHandler<IPChangedEventArgs> IPAddressChanged;
		#endregion


		#region IRequiresAvailabilityVerification

		/// <summary>
		/// Gets or sets the timeout used when opening the WebSocket connection to the device.
		/// </summary>
		public TimeSpan ConnectionTimeout { get; set; } = TimeSpan.FromSeconds(5);

		/// <summary>
		/// Asynchronous operation that attempts to authenticate and verify communication with the target device.
		/// </summary>
		/// <returns>Whether device communication verified</returns>
		public async Task<bool> InitializeAsync()
		{
			// Fast path without the semaphore. The state is checked again inside the semaphore so
			// that concurrent callers only reconnect once.
			if (IsInitialized)
			{
				if (_client?.State == WebSocketState.Open)
				{
					return true;
				}
			}
			using (await _initializeSemaphore.EnterAsync().ConfigureAwait(false))
			{
				if (!IsInitialized || _client?.State != WebSocketState.Open)
				{
					await WebSocketManager.SynchronizeCreationAsync(async () =>
					{
						try
						{
							// Open a web socket connection using the IP address
							Authorized = false;
							_client = await ConnectAsync().ConfigureAwait(false);

							// Open up the JSON RPC connection
							_rpc = ConnectRpc(_client);
							await Task.Delay(TimeSpan.FromMilliseconds(100)).ConfigureAwait(false);

							// Authorize the connection
							await AuthorizeAsync(_rpc).ConfigureAwait(false);
							await Task.Delay(TimeSpan.FromMilliseconds(100)).ConfigureAwait(false);

							// Load the subunits into the subunit list
							await GetSubunitsAsync(_rpc).ConfigureAwait(false);
							// Indicate success
							IsInitialized = true;
						}
						catch (Exception e)
						{
							OnCommError();

							Logger.Warning("Error in initialization: {Exception}", Logger.LogParams(e));
						}
					}).ConfigureAwait(false);
				}
			}
			return IsInitialized;
		}

		/// <summary>
		/// Gets whether the device has been initialized yet.  This helps avoid re-checking
		/// availability constantly
		/// </summary>
		public bool IsInitialized { get; private set; }
		#endregion
		#region IUptimeTrackable

		/// <summary>
		/// Asynchronously gets the uptime of the device, which is the time passed since the last reboot.
		/// </summary>
		/// <returns></returns>
		public async Task<TimeSpan?> GetUptimeAsync()
		{
			var connection = await GetConnectionAsync();
			foreach (var result in await SendMessageAsync<ObjectMessage[]>(connection, "get", new ObjectMessage { obj = "System Info", param = "Uptime" }).ConfigureAwait(false))
			{
				// The value is formatted and parsed in the current culture, so it round-trips. A
				// null val becomes an empty string, fails to parse and is skipped. The device
				// reports uptime in hours.
				if (double.TryParse(result.val?.ToString() ?? Empty, out var hours))
				{
					return Uptime = TimeSpan.FromHours(hours);
				}
			}
			return null;
		}

		/// <summary>
		/// Synchronously gets the time the device has been available since its last reboot
		/// </summary>
		/// <returns></returns>
		public TimeSpan? Uptime { get; private set; }
		#endregion
		#region IWebConfigurable

		/// <summary>
		/// Gets the URI that can be used to launch the device's web configuration interface
		/// </summary>
		public Uri ConfigurationUri => new Uri($"http://{IP}");

		/// <summary>
		/// Encrypts a string using the Triple DES key/iv combination
		/// </summary>
		/// <param name="source">The string to be encrypted</param>
		/// <param name="key">The key to use during encryption</param>
		/// <param name="iv">The initialization vector to use during encryption</param>
		/// <returns>An encrypted string</returns>
		public string Encrypt(string source, string key, string iv)
		{
			var tripleDES = new TripleDESCryptoServiceProvider
			{
				Key = Encoding.UTF8.GetBytes(key),
				IV = Encoding.UTF8.GetBytes(iv)
			};
			var bytes = Encoding.UTF8.GetBytes(source);
			var encryptor = tripleDES.CreateEncryptor(tripleDES.Key, tripleDES.IV);
			var transform = encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
			return Convert.ToBase64String(transform);
		}

		/// <summary>
		/// Encrypts the specified plain text to the cipher text using pre-defined keys
		/// </summary>
		/// <param name="plainText">The plain text to be encrypted with the \"private\" key</param>
		/// <returns>String encrypted using the pre-defined key and IV</returns>
		protected string EncryptString(string plainText)
		{
			// After UTF-8 encoding these must stay 24 bytes for the key and 8 bytes for the IV to
			// satisfy Triple DES.
			const string key = "KEY_PLACEHOLDER_24_BYTES";
			const string iv = "IV_PLCHD";
			return Encrypt(plainText, key, iv);
		}
		#endregion
		#region AtmosphereDevice

		/// <summary>
		/// Gets the connection to the device if it is initialized, or otherwise initializes it and
		/// then returns the connection.  <b>WARNING: THIS IS A BLOCKING METHOD WHEN INITIALIZING!</b>
		/// </summary>
		/// <returns></returns>
		protected internal async Task<JsonRpc> GetConnectionAsync()
		{
			// Only a missing client or RPC object triggers reconnection; the socket state is not
			// checked here. If initialization fails, _rpc stays null and that null is returned.
			if (_client == null || _rpc == null)
			{
				IsInitialized = false;
				await InitializeAsync().ConfigureAwait(false);
			}
			return _rpc;
		}

		/// <summary>
		/// Sends a message to the device and awaits its return value
		/// </summary>
		/// <typeparam name="T">The serializable/deserializable type expected by the method</typeparam>
		/// <param name="rpc">The connection object</param>
		/// <param name="methodName">The method name to invoke (must be known at compile time)</param>
		/// <param name="parameter">An anonymous object used to specify json object parameters in the method (can be anything that speaks json)</param>
		/// <returns>The T value returned by the message</returns>
		protected internal async Task<T> SendMessageAsync<T>(JsonRpc rpc, string methodName, object parameter = null)
		{
			// Each request is cancelled after 2 seconds. Any failure, including that timeout,
			// tears down the connection through OnCommError so the next call reconnects, and the
			// exception is still rethrown.
			try
			{
				var cancellationToken = new CancellationTokenSource();
				cancellationToken.CancelAfter(TimeSpan.FromSeconds(2));
				return await rpc.InvokeWithParameterObjectAsync<T>(methodName, parameter, cancellationToken.Token).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				OnCommError();
				Logger.Warning("Error sending message {MethodName} to device at {IpAddress}: {Exception}", Logger.LogParams(methodName, IP, e));
				throw;
			}
		}

		/// <summary>
		/// Sends a message to the device without awaiting a result
		/// </summary>
		/// <param name="rpc">The connection object</param>
		/// <param name="methodName">The method name to invoke (must be known at compile time)</param>
		/// <param name="parameter">An anonymous object used to specify json object parameters in the method (can be anything that speaks json)</param>
		/// <returns>An async task so the method can be awaited (executed asynchronously)</returns>
		protected internal async Task SendMessageAsync(JsonRpc rpc, string methodName, object parameter = null)
		{
			// A JSON-RPC notification is sent without waiting for a reply, so the device cannot
			// report a rejected "set" here. Only send failures reach the catch.
			try
			{
				await rpc.NotifyWithParameterObjectAsync(methodName, parameter).ConfigureAwait(false);
			}
			catch (Exception e)
			{

				OnCommError();
				Logger.Warning("Error sending message {MethodName} to device at {IpAddress}: {Exception}", Logger.LogParams(methodName, IP, e));
				throw;
			}
		}

		private async Task<ClientWebSocket> ConnectAsync()
		{
			var client = new ClientWebSocket();
			var cancellationToken = new CancellationTokenSource();
			// A zero or negative timeout leaves the token uncancelled, so the connect waits
			// indefinitely.
			if (ConnectionTimeout > TimeSpan.Zero)
			{
				cancellationToken.CancelAfter(ConnectionTimeout);
			}
			// Uses the IP value at the time of connecting; changing IP later does not move an open
			// connection.
			await client.ConnectAsync(new Uri($"ws://{IP}:1235"), cancellationToken.Token);
			return client;
		}

		private JsonRpc ConnectRpc(ClientWebSocket client)
		{
			var rpc = new JsonRpc(new WebSocketMessageHandler(client));
			// The device sends "authResp" notifications during the handshake. "Welcome!" marks the
			// session authorized, and any other non-blank text is treated as a challenge, answered
			// with its encrypted form as "auth". Exceptions are only logged because this handler
			// runs on the listener, not on the caller's task.
			rpc.AddLocalRpcMethod("authResp", new Func<JToken, Task>(async json =>
			{
				try
				{
					var resp = json.ToObject<AtmosphereResponse>();

					if (resp == null)
					{
						return;
					}

					var message = resp.resp;
					if (string.Equals(message, "Welcome!"))
					{
						Authorized = true;
					}
					else if (!IsNullOrWhiteSpace(message))
					{
						var authString = EncryptString(message);
						await rpc.NotifyWithParameterObjectAsync("auth", new { auth = authString }).ConfigureAwait(false);
					}
				}
				catch (Exception e)
				{
					Logger.Exception(e);
				}
			}));
			// Lets local RPC methods be added after StartListening has been called.
			rpc.AllowModificationWhileListening = true;
			rpc.StartListening();
			return rpc;
		}

		/// <summary>
		/// Sending an empty "auth" starts the handshake. Authorized is polled every 10 ms for up to
		/// 2 seconds, and CameOnline is raised only once the "authResp" handler has set it.
		/// </summary>
		private async Task AuthorizeAsync(JsonRpc rpc)
		{
			try
			{
				await SendMessageAsync(rpc, "auth", new { }).ConfigureAwait(false);
				var timeout = DateTime.Now + TimeSpan.FromSeconds(2);
				while (!Authorized)
				{
					if (DateTime.Now > timeout)
					{
						throw new TimeoutException();
					}
					await Task.Delay(TimeSpan.FromMilliseconds(10)).ConfigureAwait(false);
				}
				OnCameOnline(new CameOnlineEventArgs(this));
			}
			catch (Exception e)
			{
				OnCommError();
				Logger.Exception(e);
				throw;
			}
		}

		/// <summary>
		/// Only AtmosphereAccessory entries are replaced. Other ISubunit entries in SubUnits are
		/// kept.
		/// </summary>
		private async Task GetSubunitsAsync(JsonRpc c)
		{
			foreach (var accessory in SubUnits.OfType<AtmosphereAccessory>().ToList())
			{
				SubUnits.Remove(accessory);
			}

			// The four queries run concurrently with the "*" wildcard. Their results are matched
			// by device id string, so a missing port, node or name leaves that property null.
			var portTask = SendMessageAsync<ObjectMessage[]>(c, "get", new ObjectMessage { obj = "Control Wallplate", param = "Port", device = "*" });
			var nodeTask = SendMessageAsync<ObjectMessage[]>(c, "get", new ObjectMessage { obj = "Control Wallplate", param = "Node", device = "*" });
			var typeTask = SendMessageAsync<ObjectMessage[]>(c, "get", new ObjectMessage { obj = "Control Wallplate", param = "Type", device = "*" });
			var nameTask = SendMessageAsync<ObjectMessage[]>(c, "get", new ObjectMessage { obj = "Control Wallplate", param = "Name", device = "*" });
			await Task.WhenAll(portTask, nodeTask, typeTask, nameTask).ConfigureAwait(false);
			var portMsgs = await portTask;
			var nodeMsgs = await nodeTask;
			var typeMsgs = await typeTask;
			var nameMsgs = await nameTask;

			// Only types greater than zero become accessories. A null val compares false and is
			// skipped, as is any device id that is not an integer.
			foreach (var typeMessage in typeMsgs.Where(m => m.val > 0))
			{
				if (int.TryParse(typeMessage.device?.ToString(), out var deviceId))
				{
					var portMsg = portMsgs.FirstOrDefault(m => m.device?.ToString() == deviceId.ToString());
					var nodeMsg = nodeMsgs.FirstOrDefault(m => m.device?.ToString() == deviceId.ToString());
					var nameMsg = nameMsgs.FirstOrDefault(m => m.device?.ToString() == deviceId.ToString());
					SubUnits.Add(new AtmosphereAccessory(this, deviceId, (int)typeMessage.val.GetValueOrDefault())
					{
						Port = portMsg?.str,
						Node = (int?)nodeMsg?.val,
						Name = nameMsg?.str
					});
				}
			}
		}

		/// <summary>
		/// Nulling both fields is what makes GetConnectionAsync reconnect on the next call.
		/// CameOffline is raised on every communication error, not just the first.
		/// </summary>
		private void OnCommError()
		{
			_client?.Dispose();
			_client = null;
			_rpc?.Dispose();
			_rpc = null;
			IsInitialized = false;
			OnCameOffline(new CameOfflineEventArgs(this));
		}
		#endregion
		#region Event Triggers

		/// <summary>
		/// Raises the <see cref="IDevice.CameOnline"/> event
		/// </summary>
		/// <param name="e">The event data</param>
		protected virtual void OnCameOnline(CameOnlineEventArgs e)
		{
			CameOnline?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="IDevice.CameOffline"/> event
		/// </summary>
		/// <param name="e">The event data</param>
		protected virtual void OnCameOffline(CameOfflineEventArgs e)
		{
			CameOffline?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="IDevice.RebootRequired"/> event
		/// </summary>
		/// <param name="e">The event data</param>
		protected virtual void OnRebootRequired(RebootRequiredEventArgs e)
		{
			RebootRequired?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="IDevice.IPAddressChanged"/> event
		/// </summary>
		/// <param name="e">The event data</param>
		protected virtual void OnIPAddressChanged(IPChangedEventArgs e)
		{
			IPAddressChanged?.Invoke(this, e);
		}
		#endregion

		#region TDP 115 Configuration

		private AtmosphereAccessory GetFrontPanel()
		{
			// Takes the first accessory with the front panel type, or null if none has been loaded
			// by GetSubunitsAsync.
			return SubUnits.OfType<AtmosphereAccessory>().FirstOrDefault(d => d.AccessoryType == (int)AccessoryType.FrontPanel);
		}
		#endregion

		#region Private
		private class AtmosphereResponse
		{
			public string resp { get; set; }
		}
		#endregion


		#region IFirmwareFileUpdatable

		/// <summary>
		/// Gets or sets the username to be used when updating firmware
		/// </summary>
		public string FirmwareUpdateUserName { get; set; }

		/// <summary>
		/// Gets or sets the password to be used when updating firmware
		/// </summary>
		public string FirmwareUpdatePassword { get; set; }

		/// <summary>
		/// Shared by every instance of every derived type, with a default of 10 simultaneous
		/// uploads.
		/// </summary>
		private static SemaphoreSlim s_firmwareUpdateLocker = new SemaphoreSlim(10);

		/// <summary>
		/// Sets the "weight" or amount of simultaneous firmware file uploads allowed over the device type
		/// </summary>
		/// <param name="limit">The natural number as weight</param>
		public static void SetFirmwareUpdateLimit(int limit)
		{
			if (limit < 1)
			{
				throw new ArgumentOutOfRangeException(nameof(limit), "Firmware update limit must be a natural number");
			}

			// The semaphore is replaced rather than resized. Uploads already holding the old one
			// release back to the old one.
			s_firmwareUpdateLocker = new SemaphoreSlim(limit);
		}

		/// <summary>
		/// Uploads a firmware file to the device starting a firmware update.
		/// </summary>
		/// <param name="filePath">The file path to the firmware that should be updated.</param>
		/// <param name="cts">A "reset event" to trigger in the event of failure to cancel this upload</param>
		/// <returns></returns>
		public async Task UpdateFirmwareFileAsync(string filePath, SemaphoreSlim cts)
		{
			// The caller's semaphore acts as a cancel signal: being able to acquire it within 10
			// ms means cancel. It is released at once so that other uploads waiting on it also see
			// the signal.
			if (await cts.WaitAsync(10).ConfigureAwait(false))
			{
				cts.Release();
				throw new OperationCanceledException();
			}
			await s_firmwareUpdateLocker.WaitAsync().ConfigureAwait(false);
			try
			{
				// ServicePointManager.Expect100Continue is process-wide, so it is restored in the
				// finally block after the upload.
				var oldExpect = ServicePointManager.Expect100Continue;
				try
				{
					ServicePointManager.Expect100Continue = false;
					var fileUploader = new DumbMultiPartFormUpload();
					// ReSharper disable once UnusedParameter.Local
					fileUploader.UploadProgressChanged += (s, e) => OnFileProgress(new FileProgressEventArgs((int) e.BytesSent, (int) e.TotalBytesToSend));

					// NOTE TO OTHER DEVELOPERS: PLEASE DO NOT CHANGE ANY OF THE VALUES BELOW.  THERE ARE NO DOCUMENTED METHODS
					// TO ACCOMPLISH THIS FIRMWARE UPDATE, SO IT VERY EASILY COULD RENDER THE DEVICE UNUSABLE.
					var response = await fileUploader.UploadAsync($"http://{IP}/fileupload.cgi", new System.Collections.Specialized.NameValueCollection(), new System.Collections.Specialized.NameValueCollection { { "fileupload", "submit" } },
						new List<DumbMultiPartFormUpload.FileEntry> { new DumbMultiPartFormUpload.FileEntry(filePath, "file", "rootfs.tar.gz") });
					// Any response body without "Success" is treated as failure, and the body is
					// used as the exception message.
					if (!response.ResponseBody.Contains("Success"))
					{
						throw new Exception(response.ResponseBody);
					}
				}
				finally
				{
					ServicePointManager.Expect100Continue = oldExpect;
				}
			}
			finally
			{
				s_firmwareUpdateLocker.Release();
			}
		}

		/// <summary>
		/// Gets the file extension filter to be used when displaying open file dialogs
		/// </summary>
		public string FirmwareFileExtensionFilter => "Atmosphere Firmware Files|*.tar.gz";

		/// <summary>
		/// Fires when firmware file upload progress is made on a device.
		/// </summary>
		public event EventHandler<FileProgressEventArgs> FileProgress;
		#endregion

		#region IFirmwareUpdatable

		/// <summary>
		/// Gets or sets whether this device type can update to a specific firmware version.
		/// Returns the hex string of the firmware file to be used.
		/// </summary>
		/// <param name="versionString">string representation of version</param>
		/// <returns></returns>
		public (bool can, string reason) CanUpdateToVersion(string versionString)
		{
			return (true, "");
		}

		/// <summary>
		/// Gets or sets whether this device type can update to a specific firmware version
		/// </summary>
		/// <param name="filename">The file name of the candidate firmware to update to</param>
		/// <returns></returns>
		public (bool can, string reason) CanUpdateToFilename(string filename)
		{
			return (true, "");
		}
		#endregion

		#region Event Triggers

		/// <summary>
		/// Raises the <see cref="IFirmwareFileUpdatable.FileProgress"/> event
		/// </summary>
		/// <param name="e">The event data</param>
		protected virtual void OnFileProgress(FileProgressEventArgs e)
		{
			FileProgress?.Invoke(this, e);
		}
		#endregion

		/// <summary>
		/// Disposes of the device and resets its state
		/// </summary>
		public void Dispose()
		{
			_initializeSemaphore?.Dispose();
			_client?.Dispose();
			_rpc?.Dispose();
		}
	}
}
