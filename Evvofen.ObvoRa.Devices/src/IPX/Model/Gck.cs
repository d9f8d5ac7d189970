/*
 * Groups an enable flag, a priority and a per-priority color list as a DataContract type. Nullable
 * members let a value be left unset rather than forced to false or 0.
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
	public class Gck
	{
		[DataMember]
		public bool? Enable { get; set; }
		
		[DataMember]
		public int? Priority { get; set; }
		
		/// <summary>
		/// Untyped elements. EVVOFEN24, InformaCast and Informacast carry a list with the same name
		/// and the same object element type.
		/// </summary>
		[DataMember]
		public List<object> LCDColorByPriority { get; set; }
	}
}
