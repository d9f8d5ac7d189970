/*
 * Serializable login record that pairs a password with an optional user group, phone numbers and
 * template IDs.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "MicPassword")]
    public class MicPassword
	{
		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }

		/// <summary>
		/// AcceptPhoneLogin false is omitted and reads back as false.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool AcceptPhoneLogin { get; set; }

		/// <summary>
		/// Password is an ordinary string member and is written whenever it is not null.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string Password { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? UserGroupID { get; set; }

		/// <summary>
		/// A null PhoneNumbers list is omitted, but an empty list is written.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public List<string> PhoneNumbers { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? Mic528TemplateID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? Mic550TemplateID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? PhoneTemplateID { get; set; }
	}
}
