/*
 * Holds call settings as a flat set of properties that Newtonsoft.Json maps to and from the JSON
 * keys named in each JsonProperty attribute. The class has no logic. Its only nested shape is the
 * Servers list of IpxServer entries. The value-typed members are non-nullable, so a key missing
 * from incoming JSON leaves false or 0 and the setting cannot be told apart from one sent with
 * that value.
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
	public class CallManager
	{
		/// <summary>
		/// The attribute fixes the JSON key. Renaming the C# property leaves the wire name
		/// unchanged, but editing the quoted string changes which key is read and written.
		/// </summary>
		[JsonProperty("ActivateRelay")]
		public bool ActivateRelay {get; set;}

		[JsonProperty("AutoAnswer")]
		public bool AutoAnswer {get; set;}

		[JsonProperty("BeepOnCall")]
		public bool BeepOnCall {get; set;}

		/// <summary>
		/// This is a plain int. A missing key leaves 0, and an explicit JSON null makes
		/// Newtonsoft.Json fail conversion instead of yielding a value. The same holds for every
		/// int and bool member here.
		/// </summary>
		[JsonProperty("ConnectTimer")]
		public int ConnectTimer {get; set;}

		[JsonProperty("DisableRportDiscovery")]
		public bool DisableRportDiscovery {get; set;}

		[JsonProperty("DisplayCallerInfo")]
		public bool DisplayCallerInfo {get; set;}

		[JsonProperty("Enable")]
		public bool Enable {get; set;}

		[JsonProperty("Expires")]
		public int Expires {get; set;}

		[JsonProperty("FlasherColor")]
		public string FlasherColor {get; set;}

		[JsonProperty("FlasherPulseDuration")]
		public int FlasherPulseDuration {get; set;}

		[JsonProperty("LocalSIPPort")]
		public int LocalSIPPort {get; set;}

		[JsonProperty("LogLevel")]
		public int LogLevel {get; set;}

		[JsonProperty("MicVolume")]
		public int MicVolume {get; set;}

		[JsonProperty("MinimumSEValue")]
		public int MinimumSEValue {get; set;}

		[JsonProperty("NightRingAudioFile")]
		public int NightRingAudioFile {get; set;}

		[JsonProperty("NightRingEnable")]
		public bool NightRingEnable {get; set;}

		[JsonProperty("NightRingEngageRelay")]
		public bool NightRingEngageRelay {get; set;}

		[JsonProperty("OutboundProxyAddress")]
		public string OutboundProxyAddress {get; set;}

		[JsonProperty("OutboundProxyPort")]
		public int OutboundProxyPort {get; set;}

		[JsonProperty("Priority")]
		public int Priority {get; set;}

		[JsonProperty("RebootOnRegistrationFailure")]
		public bool RebootOnRegistrationFailure {get; set;}

		[JsonProperty("RegisterWithSIPServer")]
		public bool RegisterWithSIPServer {get; set;}

		[JsonProperty("RelayDuration")]
		public int RelayDuration {get; set;}

		[JsonProperty("RemoteSIPPort")]
		public int RemoteSIPPort {get; set;}

		[JsonProperty("ResponseRetryTime")]
		public int ResponseRetryTime {get; set;}

		[JsonProperty("RingVolume")]
		public int RingVolume {get; set;}

		[JsonProperty("SIPProtocolTCP")]
		public bool SIPProtocolTCP {get; set;}

		/// <summary>
		/// Stays null when the JSON has no Servers key. Nothing here creates an empty list, so
		/// callers must check for null before iterating.
		/// </summary>
		[JsonProperty("Servers")]
		public List<IpxServer> Servers {get; set;}

		[JsonProperty("SpeakerVolume")]
		public int SpeakerVolume {get; set;}

		[JsonProperty("TryingTimer")]
		public int TryingTimer {get; set;}

		[JsonProperty("UnregisterOnBoot")]
		public bool UnregisterOnBoot {get; set;}

		[JsonProperty("UseCiscoSRST")]
		public bool UseCiscoSRST {get; set;}
	}
}
