/*
 * Holds display settings as a flat Newtonsoft.Json-mapped object with no logic. Colors are kept as
 * raw strings and the other values as plain ints and bools.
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
	public class Display
	{
		[JsonProperty("BackgroundColor")]
		public string BackgroundColor {get; set;}

		[JsonProperty("BacklightLevel")]
		public int BacklightLevel {get; set;}

		[JsonProperty("DisplayDuration")]
		public int DisplayDuration {get; set;}

		[JsonProperty("DisplayScrollDirection")]
		public int DisplayScrollDirection {get; set;}

		[JsonProperty("DisplaySpeed")]
		public int DisplaySpeed {get; set;}

		/// <summary>
		/// This is an int, while Device.DisplayType is a string under the same key name. A
		/// non-numeric JSON value here fails conversion.
		/// </summary>
		[JsonProperty("DisplayType")]
		public int DisplayType {get; set;}

		[JsonProperty("ForegroundColor")]
		public string ForegroundColor {get; set;}

		[JsonProperty("ShowDate")]
		public bool ShowDate {get; set;}

		[JsonProperty("Use24HourTime")]
		public bool Use24HourTime {get; set;}
	}
}
