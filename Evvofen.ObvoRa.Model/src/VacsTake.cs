/*
 * Holds one take's ID, text, file name and length as a plain serializable record with no logic.
 */
using System;

using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "VacsTake")]
    public class VacsTake
    {
        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string FileName { get; set; }

        /// <summary>
        /// TimeSpan.Zero is the default, so a zero-length duration is omitted and reads back as
        /// zero.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public TimeSpan Duration { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string VisualText { get; set; }
    }
}
