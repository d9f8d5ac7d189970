/*
 * Carries a file's name, text content and a length as a DataContract type with three serialized
 * members.
 */
using System.Runtime.Serialization;
using System.IO;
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
	/// Inside this namespace the name File refers to this class, not System.IO.File, because types
	/// declared in the enclosing namespace win over the using System.IO import.
	/// </summary>
	[DataContract()]
	public class File
	{
		[DataMember]
		public string filename { get; set; }
		
		[DataMember]
		public string content { get; set; }
		
		[DataMember]
		public long length { get; set; }
	}
}
