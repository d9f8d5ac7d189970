/*
 * Describes one voice by name, language, gender and optional audio numbers, contracted as TTSVoice
 * in the empty namespace, and leaves any member holding its default out of the output.
 */
using Evvofen.ObvoRa.Types;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "TTSVoice")]
    public class TtsVoice
    {
        /// <summary>
        /// Constants are not data members, so they never appear in serialized output.
        /// </summary>
        public const string D_se_tts = "tts";
        public const string D_se_installed_voices = "installed_voices";

        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string LanguageCode { get; set; }
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(Genders))]
        public Genders? Gender { get; set; }
        /// <summary>
        /// Nullable with EmitDefaultValue false: null is omitted but an explicit 0 is written, so
        /// zero stays distinct from unset.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? Volume { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? SampleRate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? Speed { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? BitRate { get; set; }
    }
}
