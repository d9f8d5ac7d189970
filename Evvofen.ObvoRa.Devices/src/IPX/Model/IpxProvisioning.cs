/*
 * Holds provisioning settings as a flat Newtonsoft.Json-mapped object with no logic. Times and
 * server addresses are raw strings.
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
	public class IpxProvisioning
	{
		/// <summary>
		/// Kept as a string with no time parsing, so the format is whatever the JSON sends.
		/// </summary>
		[JsonProperty("AutoprovisionTime")]
		public string AutoprovisionTime {get; set;}

		[JsonProperty("AutoprovisionWhenIdle")]
		public bool AutoprovisionWhenIdle {get; set;}

		/// <summary>
		/// An int, unlike the boolean members next to it, so values other than 0 and 1 round-trip
		/// unchanged.
		/// </summary>
		[JsonProperty("Autoupdate")]
		public int Autoupdate {get; set;}

		[JsonProperty("Enable")]
		public bool Enable {get; set;}

		[JsonProperty("Filename")]
		public string Filename {get; set;}

		[JsonProperty("FirmwareServerAddress")]
		public string FirmwareServerAddress {get; set;}

		[JsonProperty("Server")]
		public string Server {get; set;}

		[JsonProperty("UseTFTP")]
		public bool UseTFTP {get; set;}
	}
}
