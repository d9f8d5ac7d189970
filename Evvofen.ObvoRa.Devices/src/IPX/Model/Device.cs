/*
 * Holds device-level settings and identity fields as a flat set of properties serialized by
 * Newtonsoft.Json under the keys given in the JsonProperty attributes. There is no logic. Strings
 * are passed through as received, and the only nested data is the Gains list of IpxGain items.
 * Missing numeric or boolean keys deserialize to 0 or false.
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
	public class Device
	{
		[JsonProperty("ApplicationVersion")]
		public string ApplicationVersion {get; set;}

		[JsonProperty("BacklightDynamicAdjust")]
		public int BacklightDynamicAdjust {get; set;}

		[JsonProperty("BacklightLevelPowerSave")]
		public int BacklightLevelPowerSave {get; set;}

		/// <summary>
		/// Kept as a raw string with no DateTime parsing, so whatever time format the JSON carries
		/// round-trips unchanged. TestDate and RebootTime follow the same rule.
		/// </summary>
		[JsonProperty("CurrentTime")]
		public string CurrentTime {get; set;}

		[JsonProperty("Description")]
		public string Description {get; set;}

		[JsonProperty("DiscoveryMulticastAddress")]
		public string DiscoveryMulticastAddress {get; set;}

		[JsonProperty("DiscoveryPort")]
		public int DiscoveryPort {get; set;}

		[JsonProperty("DisplayCount")]
		public int DisplayCount {get; set;}

		[JsonProperty("DisplayType")]
		public string DisplayType {get; set;}

		[JsonProperty("DualSpeakerVolumePowerSave")]
		public int DualSpeakerVolumePowerSave {get; set;}

		[JsonProperty("EnableDiscoveryMessage")]
		public bool EnableDiscoveryMessage {get; set;}

		[JsonProperty("EnableHeartbeatMessage")]
		public bool EnableHeartbeatMessage {get; set;}

		[JsonProperty("EnableLineOutWithMainOut")]
		public bool EnableLineOutWithMainOut {get; set;}

		[JsonProperty("EnableLocalAudioPrompts")]
		public bool EnableLocalAudioPrompts {get; set;}

		[JsonProperty("EnableLoopback")]
		public bool EnableLoopback {get; set;}

		[JsonProperty("EnablePowerSave")]
		public bool EnablePowerSave {get; set;}

		[JsonProperty("ForcePOEPlus")]
		public bool ForcePOEPlus {get; set;}

		/// <summary>
		/// Items are IpxGain, which has int ID and Level under JsonProperty names. They are not the
		/// DataContract-based Gain type, so the two shapes are not interchangeable.
		/// </summary>
		[JsonProperty("Gains")]
		public List<IpxGain> Gains {get; set;}

		[JsonProperty("HeartbeatAddress")]
		public string HeartbeatAddress {get; set;}

		[JsonProperty("HeartbeatIntervalInSeconds")]
		public int HeartbeatIntervalInSeconds {get; set;}

		[JsonProperty("HeartbeatPort")]
		public int HeartbeatPort {get; set;}

		/// <summary>
		/// Separate from CallManager.LogLevel. The two classes each hold their own value, and
		/// setting one does not affect the other.
		/// </summary>
		[JsonProperty("LogLevel")]
		public int LogLevel {get; set;}

		[JsonProperty("LoopbackMode")]
		public int LoopbackMode {get; set;}

		[JsonProperty("MicType")]
		public string MicType {get; set;}

		[JsonProperty("Model")]
		public string Model {get; set;}

		[JsonProperty("PCBSerial")]
		public string PCBSerial {get; set;}

		[JsonProperty("ProductSerial")]
		public string ProductSerial {get; set;}

		/// <summary>
		/// CallManager has a property with the same name. The two are independent, so code that
		/// changes this behaviour must decide which one it is writing.
		/// </summary>
		[JsonProperty("RebootOnRegistrationFailure")]
		public bool RebootOnRegistrationFailure {get; set;}

		[JsonProperty("RebootTime")]
		public string RebootTime {get; set;}

		[JsonProperty("SingleSpeakerVolumePowerSave")]
		public int SingleSpeakerVolumePowerSave {get; set;}

		[JsonProperty("SpeakerType")]
		public string SpeakerType {get; set;}

		[JsonProperty("StrobeType")]
		public string StrobeType {get; set;}

		[JsonProperty("TestDate")]
		public string TestDate {get; set;}

		[JsonProperty("WorkOrder")]
		public string WorkOrder {get; set;}
	}
}
