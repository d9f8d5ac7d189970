/*
 * Holds a subset of the InformaCast setting names as a DataContract type whose value members are
 * all nullable. A null can therefore stand for a value that was not given. Informacast and
 * InformaCast are distinct types, and a one-letter case slip picks the other one.
 */
using System.Runtime.Serialization;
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
	[DataContract()]
	public class Informacast
	{
		[DataMember]
		public bool? Enable { get; set; }
		
		[DataMember]
		public int? Priority { get; set; }
		
		[DataMember]
		public int? BlueFlasherPriority { get; set; }
		
		[DataMember]
		public int? GreenFlasherPriority { get; set; }
		
		[DataMember]
		public int? RedFlasherPriority { get; set; }
		
		[DataMember]
		public bool? ActivateLogicOutput { get; set; }
		
		[DataMember]
		public int? LogicOutputPriority { get; set; }
		
		[DataMember]
		public bool? OverrideSIPVolume { get; set; }
		
		[DataMember]
		public List<object> LCDColorByPriority { get; set; }
		
		/// <summary>
		/// Carries only the first static server URL. The numbered ones exist only on InformaCast.
		/// </summary>
		[DataMember]
		public string InformacaststaticserverURL { get; set; }
	}
}
