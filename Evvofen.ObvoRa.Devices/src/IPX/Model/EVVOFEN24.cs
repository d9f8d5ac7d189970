/*
 * Holds a small settings group as a Newtonsoft.Json-mapped object with no logic. Two of its
 * members are untyped lists.
 */
using System.Net.Http;
using System.Web.Script.Serialization;
using Formatting = Newtonsoft.Json.Formatting;
using Evvofen.ObvoRa.Services.Helpers;
using System.ServiceModel;
using System.Collections.Generic;
using Newtonsoft.Json;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Devices.IPX;
using Evvofen.ObvoRa.Services.Contracts;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.Devices.IPX.Model;
namespace Evvofen.ObvoRa.Devices.IPX.Model
{
	public class EVVOFEN24
	{
		[JsonProperty("DeviceID")]
		public int DeviceID {get; set;}

		[JsonProperty("Enable")]
		public bool Enable {get; set;}

		/// <summary>
		/// Declared as int, so the JSON value must be a number. A dotted address string will not
		/// convert.
		/// </summary>
		[JsonProperty("IPv4MulticastAddress")]
		public int IPv4MulticastAddress {get; set;}

		/// <summary>
		/// Elements are untyped, so Newtonsoft.Json produces JToken-based objects or primitives.
		/// Callers must inspect them before use.
		/// </summary>
		[JsonProperty("LCDColorByPriority")]
		public List<object> LCDColorByPriority {get; set;}

		[JsonProperty("PermanentRoutes")]
		public List<object> PermanentRoutes {get; set;}

		[JsonProperty("Priority")]
		public int Priority {get; set;}

		[JsonProperty("ServerHasInitialized")]
		public bool ServerHasInitialized {get; set;}
	}
}
