/*
 * Describes one server entry in CallManager.Servers as a flat Newtonsoft.Json-mapped object with
 * no logic.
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
	public class IpxServer
	{
		[JsonProperty("Address")]
		public string Address {get; set;}

		[JsonProperty("AuthID")]
		public string AuthID {get; set;}

		/// <summary>
		/// A credential held as a plain string. It serializes into JSON like any other member of
		/// this class.
		/// </summary>
		[JsonProperty("AuthPassword")]
		public string AuthPassword {get; set;}

		[JsonProperty("DigestRealm")]
		public string DigestRealm {get; set;}

		/// <summary>
		/// Non-nullable, so a missing key reads as false.
		/// </summary>
		[JsonProperty("RegistrarEnable")]
		public bool RegistrarEnable {get; set;}

		[JsonProperty("RegistrarID")]
		public string RegistrarID {get; set;}

		[JsonProperty("UserID")]
		public string UserID {get; set;}
	}
}
