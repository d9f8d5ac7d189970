/*
 * Serializable setting for what an intercom button does. ActionType picks the kind of action, and
 * the nullable ID and dial-string members hold its parameters.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "IntercomButtonAction")]
    public class IntercomButtonAction
	{
		[DataMember(EmitDefaultValue = false)]
		public int ButtonNumber { get; set; }

		/// <summary>
		/// ActionType is not nullable, so the enum value 0 is omitted and reads back as 0. In JSON
		/// it is written by name.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(IntercomButtonActionType))]
        public IntercomButtonActionType ActionType { get; set; }

		/// <summary>
		/// These members are plain IDs. Nothing here checks them against ActionType or against each
		/// other.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? IntercomRequestAcknowledgementToneID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? IntercomAnnouncementClassID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? EventIDToStart { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string NumbersToDial { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? GlobalActionID { get; set; }

		/// <summary>
		/// A null ActiveState is omitted. Otherwise it is written as a LogicStates name.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(LogicStates))]
        public LogicStates? ActiveState { get; set; }
	}
}
