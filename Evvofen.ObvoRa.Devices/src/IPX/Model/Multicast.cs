/*
 * Pairs an enable flag with a list of IpxGroup entries. It is serialized through Newtonsoft.Json.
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
	public class Multicast
	{
		[JsonProperty("Enable")]
		public bool Enable {get; set;}

		/// <summary>
		/// Null when the key is absent. Callers must check before iterating.
		/// </summary>
		[JsonProperty("Groups")]
		public List<IpxGroup> Groups {get; set;}
	}
}
