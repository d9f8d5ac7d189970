/*
 * Holds the three packet capture settings as a Newtonsoft.Json-mapped object with no logic.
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
	public class PacketCapture
	{
		/// <summary>
		/// Plain int. A missing key reads as 0.
		/// </summary>
		[JsonProperty("Duration")]
		public int Duration {get; set;}

		[JsonProperty("Enable")]
		public bool Enable {get; set;}

		[JsonProperty("FileName")]
		public string FileName {get; set;}
	}
}
