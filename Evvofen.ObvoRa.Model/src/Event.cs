/*
 * Serializable event that refers to actions by ID through ActionIDs and names a file. It also
 * carries flags for console display and acknowledgement.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "Event")]
    public class Event
	{
		[DataMember(EmitDefaultValue = false)]
		public bool ShowOnPagingConsole { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool RequiresAcknowledgement { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string FileName { get; set; }

		/// <summary>
		/// ActionIDs holds IDs only, not the actions themselves. A null list is omitted, but an
		/// empty one is written.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public List<int> ActionIDs { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }
	}
}
