/*
 * Holds network settings as a flat Newtonsoft.Json-mapped object with no logic. Addresses, masks
 * and the addressing mode are raw strings with no parsing or validation. The numeric and boolean
 * members read as 0 or false when absent.
 */
using System.Net.Http;
using System.Web.Script.Serialization;
using Formatting = Newtonsoft.Json.Formatting;
using Evvofen.ObvoRa.Services.Helpers;
using System.ServiceModel;
using Newtonsoft.Json;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Devices.IPX;
using Evvofen.ObvoRa.Services.Contracts;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.Devices.IPX.Model;
namespace Evvofen.ObvoRa.Devices.IPX.Model
{
	public class Network
	{
		[JsonProperty("DHCPTimeout")]
		public int DHCPTimeout {get; set;}

		/// <summary>
		/// The fallback address, netmask, enable flag and timeout are separate members. Nothing
		/// here requires the address to be set when the flag is true.
		/// </summary>
		[JsonProperty("FallbackStaticIPAddress")]
		public string FallbackStaticIPAddress {get; set;}

		[JsonProperty("FallbackStaticIPEnable")]
		public bool FallbackStaticIPEnable {get; set;}

		[JsonProperty("FallbackStaticIPNetmask")]
		public string FallbackStaticIPNetmask {get; set;}

		[JsonProperty("FallbackStaticIPTimeoutInSeconds")]
		public int FallbackStaticIPTimeoutInSeconds {get; set;}

		[JsonProperty("HTTPServerPort")]
		public int HTTPServerPort {get; set;}

		[JsonProperty("Hostname")]
		public string Hostname {get; set;}

		/// <summary>
		/// A free string rather than an enum, so any value round-trips and callers must compare
		/// text.
		/// </summary>
		[JsonProperty("IPAddressingMode")]
		public string IPAddressingMode {get; set;}

		[JsonProperty("IPv4Address")]
		public string IPv4Address {get; set;}

		[JsonProperty("IPv4DNSServer1")]
		public string IPv4DNSServer1 {get; set;}

		[JsonProperty("IPv4DNSServer2")]
		public string IPv4DNSServer2 {get; set;}

		[JsonProperty("IPv4DefaultGateway")]
		public string IPv4DefaultGateway {get; set;}

		[JsonProperty("IPv4Enabled")]
		public bool IPv4Enabled {get; set;}

		[JsonProperty("IPv4SubnetMask")]
		public string IPv4SubnetMask {get; set;}

		[JsonProperty("UseSRTP")]
		public bool UseSRTP {get; set;}

		/// <summary>
		/// Plain int with no range check. VLANPriority and VLANTagged are stored independently of
		/// it.
		/// </summary>
		[JsonProperty("VLANId")]
		public int VLANId {get; set;}

		[JsonProperty("VLANPriority")]
		public int VLANPriority {get; set;}

		[JsonProperty("VLANTagged")]
		public bool VLANTagged {get; set;}
	}
}
