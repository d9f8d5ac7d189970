/*
 * Wraps a list of Gain entries in a DataContract so the list serializes under the key gains.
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
	public class Gains
	{
		/// <summary>
		/// Null until it is assigned or deserialized, and no empty list is created by default.
		/// </summary>
		[DataMember]
		public List<Gain> gains { get; set; }
	}
}
