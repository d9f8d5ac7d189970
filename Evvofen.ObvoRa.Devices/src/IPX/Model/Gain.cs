/*
 * Describes one gain entry as a DataContract type. Its member names are lowercase and are used as
 * the serialized keys.
 */
using System.Runtime.Serialization;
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
	[DataContract()]
	public class Gain
	{
		/// <summary>
		/// Nullable, so an absent gain stays null instead of becoming 0. The id is a string here,
		/// unlike the int ID in IpxGain.
		/// </summary>
		[DataMember]
		public int? gain { get; set; }
		
		[DataMember]
		public string id { get; set; }
		
		[DataMember]
		public string name { get; set; }
	}
}
