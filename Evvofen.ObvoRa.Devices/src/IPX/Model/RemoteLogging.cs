/*
 * Holds the remote logging enable flag, server address and port as a Newtonsoft.Json-mapped object
 * with no logic.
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
	public class RemoteLogging
	{
		[JsonProperty("Enable")]
		public bool Enable {get; set;}

		[JsonProperty("ServerAddress")]
		public string ServerAddress {get; set;}

		/// <summary>
		/// Plain int. A missing port reads as 0.
		/// </summary>
		[JsonProperty("ServerPort")]
		public int ServerPort {get; set;}
	}
}
