/*
 * A named log whose entry list is written under the key "Log" by both data-contract and Json.NET
 * serialization.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
	[DataContract]
	public class Log
	{
		[DataMember]
		public string Name { get; set; }
		[DataMember(Name = "Log")]
		[JsonProperty("Log")]
		public List<string> Entries { get; set; }
	}
}
