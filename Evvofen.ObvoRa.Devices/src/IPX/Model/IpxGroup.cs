/*
 * Describes one multicast group entry, collected in Multicast.Groups. It is a flat
 * Newtonsoft.Json-mapped object with no logic.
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
	public class IpxGroup
	{
		/// <summary>
		/// The address is a string and the port a separate int. Nothing ties them together or
		/// validates them.
		/// </summary>
		[JsonProperty("Address")]
		public string Address {get; set;}

		[JsonProperty("Beep")]
		public bool Beep {get; set;}

		[JsonProperty("Channel")]
		public int Channel {get; set;}

		/// <summary>
		/// Codec and Channel are plain ints with no enum or range, so any number round-trips.
		/// </summary>
		[JsonProperty("Codec")]
		public int Codec {get; set;}

		[JsonProperty("Name")]
		public string Name {get; set;}

		[JsonProperty("Port")]
		public int Port {get; set;}

		/// <summary>
		/// Priority is a plain int. Missing keys leave 0.
		/// </summary>
		[JsonProperty("Priority")]
		public int Priority {get; set;}

		[JsonProperty("Relay")]
		public bool Relay {get; set;}
	}
}
