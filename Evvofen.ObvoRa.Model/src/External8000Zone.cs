/*
 * Serializable zone record with an optional node ID and entry code.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "External8000Zone")]
    public class External8000Zone
	{
		/// <summary>
		/// Holds the text "ID", which matches the name of the ID property.
		/// </summary>
		public const string D_a_ID = "ID";

		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }

		/// <summary>
		/// NodeID and EntryCode are nullable, so null is omitted while 0 is written.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? NodeID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? EntryCode { get; set; }
	}
}
