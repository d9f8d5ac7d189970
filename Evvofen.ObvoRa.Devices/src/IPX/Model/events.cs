/*
 * Holds event-reporting settings as a DataContract type. It has a destination (address, port, URL)
 * and one nullable bool per event kind. All value members are nullable, so an unset flag is null
 * rather than false. The enable flag and the server address and port share names with
 * RemoteLogging, but the two types are separate.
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
	/// <summary>
	/// The class name is lowercase, and DataContract keeps each member's own name as its serialized
	/// key.
	/// </summary>
	[DataContract()]
	public class events
	{
		[DataMember]
		public bool? Enable { get; set; }
		
		[DataMember]
		public string ServerAddress { get; set; }
		
		[DataMember]
		public int? ServerPort { get; set; }
		
		[DataMember]
		public string ServerURL { get; set; }
		
		/// <summary>
		/// Each event flag is independent. Nothing here links a flag to Enable, so a flag may be
		/// true while Enable is false or null.
		/// </summary>
		[DataMember]
		public bool? Button { get; set; }
		
		[DataMember]
		public bool? CallStart { get; set; }
		
		[DataMember]
		public bool? CallTermination { get; set; }
		
		[DataMember]
		public bool? RelayActivated { get; set; }
		
		[DataMember]
		public bool? RelayDeactivated { get; set; }
		
		[DataMember]
		public bool? Ring { get; set; }
		
		[DataMember]
		public bool? NightRing { get; set; }
		
		[DataMember]
		public bool? MulticastStart { get; set; }
		
		[DataMember]
		public bool? MulticastStop { get; set; }
		
		[DataMember]
		public bool? Sensor { get; set; }
		
		[DataMember]
		public bool? Security { get; set; }
		
		[DataMember]
		public bool? SixtySecondSecondHeartbeat { get; set; }
	}
}
