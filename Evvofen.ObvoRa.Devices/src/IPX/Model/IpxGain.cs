/*
 * Holds one gain entry as a Newtonsoft.Json-mapped pair of ints, used by Device.Gains.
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
	public class IpxGain
	{
		/// <summary>
		/// A non-nullable int, so a missing ID reads as 0 and cannot be told apart from a real 0.
		/// </summary>
		[JsonProperty("ID")]
		public int ID {get; set;}

		[JsonProperty("Level")]
		public int Level {get; set;}
	}
}
