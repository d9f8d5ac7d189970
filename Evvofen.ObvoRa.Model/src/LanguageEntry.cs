using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    /// <summary>
    /// PDRPEnabled false and EVVOFENCode 0 are omitted and read back as defaults.
    /// </summary>
    [DataContract(Namespace = "", Name = "LanguageEntry")]
    public class LanguageEntry
	{
		[DataMember(EmitDefaultValue = false)]
		public bool PDRPEnabled { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int EVVOFENCode { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string LanguageCode { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }
	}
}
