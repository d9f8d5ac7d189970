/*
 * Holds a single RTP port setting as a Newtonsoft.Json-mapped object. A missing key reads as 0.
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
	public class RTP
	{
		[JsonProperty("Port")]
		public int Port {get; set;}
	}
}
