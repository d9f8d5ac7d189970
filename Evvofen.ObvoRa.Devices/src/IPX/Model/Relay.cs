/*
 * Holds relay behaviour settings as a flat Newtonsoft.Json-mapped object with no logic.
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
	public class Relay
	{
		/// <summary>
		/// A bool flag, while RelayDTMFCode is the int code itself. The two are separate members
		/// under separate keys.
		/// </summary>
		[JsonProperty("ActivateRelayDTMFCode")]
		public bool ActivateRelayDTMFCode {get; set;}

		[JsonProperty("ActivateRelayDuringNightRing")]
		public bool ActivateRelayDuringNightRing {get; set;}

		[JsonProperty("ActivateRelayWhileCallActive")]
		public bool ActivateRelayWhileCallActive {get; set;}

		[JsonProperty("DTMFActivationDuration")]
		public int DTMFActivationDuration {get; set;}

		[JsonProperty("PlayToneDuringDTMFActivation")]
		public bool PlayToneDuringDTMFActivation {get; set;}

		/// <summary>
		/// An int, so any leading zeros a code might have are not kept.
		/// </summary>
		[JsonProperty("RelayDTMFCode")]
		public int RelayDTMFCode {get; set;}
	}
}
