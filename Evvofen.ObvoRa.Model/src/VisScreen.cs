/*
 * Models a screen as a positioned rectangle that carries image lookups and a list of messages, and
 * each message as a set of optional display settings. Both are plain serializable records with no
 * logic, and members left at their default are omitted from the output.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "VisScreen")]
    public class VisScreen
    {
        /// <summary>
        /// Both maps are keyed by alert image category, but nothing ties their key sets together.
        /// Json.NET writes the int keys as property names, for example {"3": 12}.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<int, int> AlertImageCategoryToImageID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Dictionary<int, string> AlertImageCategoryToImageUri { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<VisScreenMessage> Messages { get; set; }

        /// <summary>
        /// The geometry ints are not nullable, so a value of 0, such as Left 0 for a screen at the
        /// left edge, is left out and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Height { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Width { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Left { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Top { get; set; }

        /// <summary>
        /// A null SignID, ZoneID or DisplayID is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? SignID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ZoneID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DisplayID { get; set; }
    }

    [DataContract(Namespace = "", Name = "VisScreenMessage")]
    public class VisScreenMessage
    {
        [DataMember(EmitDefaultValue = false)]
        public int? RefreshRate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? Priority { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string MessageUrl { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? HoldTime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? Count { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Format { get; set; }

        /// <summary>
        /// An ID of 0 is omitted from the output, just like the screen's zero geometry.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }
    }
}
