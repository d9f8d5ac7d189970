/*
 * Holds the full InformaCast settings set as a flat Newtonsoft.Json-mapped object with no logic.
 * Every key is fixed by its JsonProperty string, including the mixed-case ones. The value-typed
 * members are non-nullable, so absent keys read as false or 0. The smaller Informacast class
 * covers a subset of these names with nullable types, and the two are separate and not converted
 * into each other here.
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
	public class InformaCast
	{
		[JsonProperty("ActivateLogicOutput")]
		public bool ActivateLogicOutput {get; set;}

		[JsonProperty("BlueFlasherPriority")]
		public int BlueFlasherPriority {get; set;}

		[JsonProperty("Enable")]
		public bool Enable {get; set;}

		[JsonProperty("GreenFlasherPriority")]
		public int GreenFlasherPriority {get; set;}

		/// <summary>
		/// The key casing is kept exactly as written when serializing. On deserialization
		/// Newtonsoft.Json matches property names case-insensitively by default, so differently
		/// cased input keys still bind.
		/// </summary>
		[JsonProperty("Informacastbackgroundmusicaddress")]
		public string Informacastbackgroundmusicaddress {get; set;}

		[JsonProperty("Informacastbackgroundmusicformat")]
		public string Informacastbackgroundmusicformat {get; set;}

		[JsonProperty("Informacastbackgroundmusicport")]
		public int Informacastbackgroundmusicport {get; set;}

		[JsonProperty("Informacastbackgroundmusicvolume")]
		public int Informacastbackgroundmusicvolume {get; set;}

		/// <summary>
		/// URLs and addresses are plain strings with no format check. Any text, including an empty
		/// string, is accepted and sent back unchanged.
		/// </summary>
		[JsonProperty("InformacasteventserverURL")]
		public string InformacasteventserverURL {get; set;}

		[JsonProperty("Informacastkeepaliveperiod")]
		public int Informacastkeepaliveperiod {get; set;}

		[JsonProperty("Informacastloggeraddress")]
		public string Informacastloggeraddress {get; set;}

		[JsonProperty("Informacastloggerport")]
		public int Informacastloggerport {get; set;}

		[JsonProperty("Informacastmicrophonegain")]
		public int Informacastmicrophonegain {get; set;}

		[JsonProperty("Informacastregistrationinterval")]
		public int Informacastregistrationinterval {get; set;}

		/// <summary>
		/// The five static server URLs are separate properties rather than a list. The first one
		/// has no number in its name, and the numbering then runs from 2 to 5.
		/// </summary>
		[JsonProperty("Informacaststaticserver2URL")]
		public string Informacaststaticserver2URL {get; set;}

		[JsonProperty("Informacaststaticserver3URL")]
		public string Informacaststaticserver3URL {get; set;}

		[JsonProperty("Informacaststaticserver4URL")]
		public string Informacaststaticserver4URL {get; set;}

		[JsonProperty("Informacaststaticserver5URL")]
		public string Informacaststaticserver5URL {get; set;}

		[JsonProperty("InformacaststaticserverURL")]
		public string InformacaststaticserverURL {get; set;}

		[JsonProperty("Informacaststreamtimetolive")]
		public int Informacaststreamtimetolive {get; set;}

		[JsonProperty("Informacaststreamtrafficclass")]
		public int Informacaststreamtrafficclass {get; set;}

		/// <summary>
		/// Untyped elements, as in Gck. Newtonsoft.Json fills them with JToken-based values.
		/// </summary>
		[JsonProperty("LCDColorByPriority")]
		public List<object> LCDColorByPriority {get; set;}

		[JsonProperty("LogicOutputPriority")]
		public int LogicOutputPriority {get; set;}

		[JsonProperty("OverrideSIPVolume")]
		public bool OverrideSIPVolume {get; set;}

		[JsonProperty("Priority")]
		public int Priority {get; set;}

		/// <summary>
		/// The start and end of the receive range are independent strings. Nothing here checks that
		/// start comes before end.
		/// </summary>
		[JsonProperty("RTPReceiveEndAddress")]
		public string RTPReceiveEndAddress {get; set;}

		[JsonProperty("RTPReceiveStartAddress")]
		public string RTPReceiveStartAddress {get; set;}

		/// <summary>
		/// The blue, green and red flasher priorities are plain ints with no range enforced.
		/// </summary>
		[JsonProperty("RedFlasherPriority")]
		public int RedFlasherPriority {get; set;}
	}
}
