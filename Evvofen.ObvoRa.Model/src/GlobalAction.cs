/*
 * Named link to an action through ActionID, keyed by ID.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "GlobalAction")]
    public class GlobalAction
	{
		/// <summary>
		/// An ID or ActionID of 0 is omitted and reads back as 0.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[Key]
		public int ID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int ActionID { get; set; }
	}
}
