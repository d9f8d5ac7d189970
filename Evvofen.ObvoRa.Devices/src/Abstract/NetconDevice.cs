/*
 * Manages a device over plain HTTP on port 80. Settings are read by sending a GetSetup command and
 * deserializing the reply into a dictionary. They are written with one SetRouter, SetMask or SetIp
 * command per non-null value. Name and location are only held in memory. After an IP change, the
 * IP property returns the old address so that later requests still reach the device, until
 * ResetAsync drops that cached value. Every write call raises a reboot-required notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Helpers;

namespace Evvofen.ObvoRa.Devices.Abstract
{
	/// <inheritdoc />
	/// <summary>
	/// Base class for Netcon Devices ext <see cref="IednetDevice" />
	/// </summary>
	public abstract class NetconDevice : IednetDevice, IDhcpEnabled
	{
		/// <summary>
		/// IP address kept until the device is reset
		/// </summary>
		private IPAddress _cachedIPUntilReset;

		/// <summary>
		/// The device's IP address
		/// </summary>
		private IPAddress _ip;

		/// <inheritdoc />
		/// <summary>
		/// Device's current IP address
		/// </summary>
		/// <remarks>
		/// Will be cached until ResetAsync is called
		/// </remarks>
		public override IPAddress IP
		{
			get
			{
				// While an IP change is pending, this returns the address the device had before
				// the change. After ResetAsync clears the cache, it returns the new address stored
				// in _ip.
				return _cachedIPUntilReset ?? _ip;
			}
			set
			{
				_ip = value;
				// A direct assignment discards any pending cached address, so the assigned value
				// is used at once.
				_cachedIPUntilReset = null;
			}
		}

		/// <summary>
		/// Report IP address
		/// </summary>
		public IPAddress ReportIP { get; set; }

		/// <summary>
		/// Report UDP port
		/// </summary>
		public int ReportPort { get; set; }

		/// <inheritdoc />
		public override async Task ResetAsync()
		{
			await base.ResetAsync().ConfigureAwait(false);
			// The base reset still runs against the cached old address; only afterwards does IP
			// switch to the new one.
			_cachedIPUntilReset = null;
		}

		/// <inheritdoc />
		public override Task SetIPAsync(IPAddress ip)
		{
			return SetIPAsync(ip, null, null);
		}

		/// <inheritdoc />
		public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
		{
			return SetIPAsync(ip, subnetMask, null);
		}

		/// <inheritdoc />
		public override async Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
		{

			// An all-null call sends nothing and raises no reboot notification.
			if (ip == null && subnetMask == null && gateway == null)
			{
				return;
			}

			// Gateway and mask are sent before the IP command. This way every command reaches the
			// device at the address IP returned when the call started.
			if (gateway != null)
			{
				// The connect and write are synchronous, so they run on the thread pool. No
				// response is read, so Gateway is updated once the request is written, not once
				// the device confirms it.
				await Task.Run(() =>
				{
					using (var tcpClient = new TcpClient())
					{
						tcpClient.Connect(IP.ToString(), 80);
						using (var stream = tcpClient.GetStream())
						{
							byte[] query = Encoding.UTF8.GetBytes(string.Format("GET /cmd?SetRouter={0} HTTP/1.1\r\nHost: {1}\r\n\r\n", gateway, IP));
							stream.Write(query, 0, query.Length);
							Gateway = gateway;
						}
					}
				}).ConfigureAwait(false);
			}

			if (subnetMask != null)
			{
				await Task.Run(() =>
				{
					using (var tcpClient = new TcpClient())
					{
						tcpClient.Connect(IP.ToString(), 80);
						using (var stream = tcpClient.GetStream())
						{
							byte[] query = Encoding.UTF8.GetBytes(string.Format("GET /cmd?SetMask={0} HTTP/1.1\r\nHost: {1}\r\n\r\n", subnetMask, IP));
							stream.Write(query, 0, query.Length);
							SubnetMask = subnetMask;
						}
					}
				}).ConfigureAwait(false);
			}

			if (ip != null)
			{
				await Task.Run(() =>
				{
					using (var tcpClient = new TcpClient())
					{
						tcpClient.Connect(IP.ToString(), 80);
						using (var stream = tcpClient.GetStream())
						{
							byte[] query = Encoding.UTF8.GetBytes(string.Format("GET /cmd?SetIp={0} HTTP/1.1\r\nHost: {1}\r\n\r\n", ip, IP));
							stream.Write(query, 0, query.Length);
							_cachedIPUntilReset = IP;
							_ip = ip;
						}
					}
				}).ConfigureAwait(false);
			}

			// Reached by every call with at least one non-null argument, including the
			// single-value setters below.
			OnRebootRequired("Device needs reset for changes to take effect");

		}

		/// <inheritdoc />
		public override Task SetSubnetMaskAsync(IPAddress subnetMask)
		{
			// Goes through the three-argument overload, so a mask change also raises the reboot
			// notification.
			return SetIPAsync(null, subnetMask, null);
		}

		/// <inheritdoc />
		public override async Task<IPAddress> GetSubnetMaskAsync()
		{
			// Refreshes the whole setup, so IP, gateway, DHCP and report settings may also change
			// as a side effect.
			await RefreshAsync().ConfigureAwait(false);
			return SubnetMask;
		}

		/// <inheritdoc />
		public override async Task<string> GetMacAsync()
		{
			string mac = await ArpHelper.GetMacAddressAsync(IP).ConfigureAwait(false);
			Mac = mac;
			return Mac;
		}

		/// <inheritdoc />
		public override Task<string> GetLocationAsync()
		{
			return Task.FromResult(Location);
		}

		/// <inheritdoc />
		public override Task SetLocationAsync(string location)
		{
			Location = location;
			return Task.CompletedTask;
		}

		/// <inheritdoc />
		public override Task<string> GetNameAsync()
		{
			return Task.FromResult(Name);
		}

		/// <inheritdoc />
		public override Task SetNameAsync(string name)
		{
			Name = name;
			return Task.CompletedTask;
		}

		/// <inheritdoc />
		public override Task SetGatewayAsync(IPAddress gateway)
		{
			return SetIPAsync(null, null, gateway);
		}

		/// <inheritdoc />
		public override async Task<IPAddress> GetGatewayAsync()
		{
			await RefreshAsync().ConfigureAwait(false);
			return Gateway;
		}

		/// <inheritdoc />
		public async Task RefreshAsync()
		{
			Dictionary<string, object> props = await GetPropertiesAsync().ConfigureAwait(false);
			// ApplyProperties takes a ref only so it can swap in the nested Settings dictionary.
			// The local variable is not used afterwards.
			ApplyProperties(ref props);
		}

		/// <inheritdoc />
		protected virtual void ApplyProperties(ref Dictionary<string, object> properties)
		{
			if (properties == null)
			{
				return;
			}

			// If the reply nests its values under "Settings", only that inner dictionary is read.
			// When that value is not a dictionary, nothing is applied.
			if (properties.ContainsKey("Settings"))
			{
				properties = properties["Settings"] as Dictionary<string, object>;
				if (properties == null)
				{
					return;
				}
			}

			// Skipped while a change is pending, because the address the device reports would
			// overwrite the new _ip. Assigning it would also clear the cache through the setter.
			if (properties.ContainsKey("IP Address") && _cachedIPUntilReset == null)
			{
				IP = IPAddress.Parse(properties["IP Address"].ToString());
			}

			if (properties.ContainsKey("Subnet Mask"))
			{
				SubnetMask = IPAddress.Parse(properties["Subnet Mask"].ToString());
			}

			if (properties.ContainsKey("Router"))
			{
				Gateway = IPAddress.Parse(properties["Router"].ToString());
			}

			// Both key spellings are accepted; if both are present, "DHCP" wins because it is
			// applied second. Any value other than "Enabled" counts as disabled.
			if (properties.ContainsKey("DCHP"))
			{
				DhcpEnabled = properties["DCHP"].ToString() == "Enabled";
			}

			if (properties.ContainsKey("DHCP"))
			{
				DhcpEnabled = properties["DHCP"].ToString() == "Enabled";
			}

			if (properties.ContainsKey("Report Ip"))
			{
				ReportIP = IPAddress.Parse(properties["Report Ip"].ToString());
			}

			if (properties.ContainsKey("Report Port"))
			{
				ReportPort = int.Parse(properties["Report Port"].ToString());
			}
		}

		/// <inheritdoc />
		protected async Task<Dictionary<string, object>> GetPropertiesAsync()
		{
			using (TcpClient client = new TcpClient())
			{
				// The ReadToEndAsync below completes only when the device closes the connection.
				await client.ConnectAsync(IP.ToString(), 80).ConfigureAwait(false);
				using (NetworkStream ns = client.GetStream())
				{
					byte[] query = Encoding.UTF8.GetBytes(string.Format("GET /cmd?GetSetup HTTP/1.1\r\nHost: {0}\r\nCache-Control: no-cache\r\n\r\n", IP));
					await ns.WriteAsync(query, 0, query.Length).ConfigureAwait(false);

					// Reads the NetworkStream to the end into a string.
					string response = await new StreamReader(ns).ReadToEndAsync().ConfigureAwait(false);

					// Remove null characters from both ends of the string
					response = response.Trim(Encoding.UTF8.GetChars(new byte[] { 0 }));
					// The whole reply text, with NUL characters trimmed from both ends, goes to
					// the deserializer. Nested JSON objects come back as dictionaries, which the
					// Settings cast in ApplyProperties relies on.
					System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
					return serializer.Deserialize<Dictionary<string, object>>(response);
				}
			}
		}

		/// <summary>
		/// Get/Set a flag indicating if DHCP is enabled on the device
		/// </summary>
		[ReadOnly(true)]
		public bool DhcpEnabled { get; set; }

		/// <summary>
		/// Get a flag indicating if DHCP is enabled on the device
		/// </summary>
		public async Task<bool> GetDhcpEnabledAsync()
		{
			// Performs a full refresh rather than reading only the DHCP flag.
			await RefreshAsync();
			return DhcpEnabled;
		}

		/// <summary>
		/// Set a flag indicating if DHCP is enabled on the device
		/// </summary>
		public Task SetDhcpEnabledAsync(bool dhcpEnabled)
		{
			// Does nothing; the DHCP flag is only ever read from the device.
			return Task.CompletedTask;
		}
	}
}
