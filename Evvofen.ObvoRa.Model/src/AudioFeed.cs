/*
 * Serializable audio feed that nests a Level for its input level and an EQ for its equalizer.
 * Either one is omitted when null, and the feed's kind is given by FeedType.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "AudioFeed")]
    public class AudioFeed
	{
		/// <summary>
		/// Holds the text "ChannelDescription", which is not the name of any property in this
		/// class.
		/// </summary>
		public const string D_se_ChannelDescription = "ChannelDescription";

		[DataMember(EmitDefaultValue = false)]
		public Level InputLevel { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? EnablePhantomPower { get; set; }

		/// <summary>
		/// A DeviceIndex of 0 is omitted and reads back as 0. For BGMInputIndex, null is omitted
		/// but 0 is written.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int DeviceIndex { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? BGMInputIndex { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public EQ EQ { get; set; }

		/// <summary>
		/// FeedType is not nullable, so the enum value 0 is omitted and is also what a missing
		/// value reads back as. In JSON, any other value is written by name.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(AudioFeedType))]
        public AudioFeedType FeedType { get; set; }
	}
}
