/*
 * Serializable mail settings: SMTP server, port, credentials and sender address, along with the
 * recipient list and a flag for notifying on faults.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "EmailList")]
    public class EmailList
	{
		/// <summary>
		/// A SmtpPort of 0 is omitted and reads back as 0, so a missing port cannot be told apart
		/// from an explicit 0.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int SmtpPort { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string SmtpPassword { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string SmtpUserName { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string FromEmailAddress { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string SmtpServer { get; set; }

		/// <summary>
		/// Recipients are EmailAddress objects, not plain strings. A null list is omitted, but an
		/// empty one is written.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public List<EmailAddress> EmailAddresses { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool NotifyOnFault { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }
	}
}
