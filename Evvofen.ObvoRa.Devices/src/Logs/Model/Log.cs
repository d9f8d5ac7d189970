/*
 * Holds a named list of log lines; Entries is stored under the key "Log" by both the data-contract
 * and Json.NET serializers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Evvofen.ObvoRa.Devices.Logs.Model
{
	[DataContract]
	public class Log
	{
		[DataMember]
		public String Name { get; set; }
		[DataMember(Name = "Log")]
		[JsonProperty("Log")]
		public List<String> Entries { get; set; }
	}
}
