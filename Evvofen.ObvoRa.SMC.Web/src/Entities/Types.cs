using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    /// <summary>
    /// The enum is a DataContract with EnumMember on every value so it can cross the service
    /// boundary. DataContract serialisation fails on a value that lacks EnumMember.
    /// </summary>
    [DataContract]
    public enum SystemType
    {
        [EnumMember]
        Vacs,
        [EnumMember]
        Lifeline,
        [EnumMember]
        Msg,
        [EnumMember]
        TelephoneInterface,
        [EnumMember]
        LanCom,
        [EnumMember]
        Transit
    }

    /// <summary>
    /// This is a Flags enum: each format is one bit, so supported formats combine with OR. For
    /// example, 48 kHz 16-bit mono plus stereo gives 0x4000 | 0x8000 = 0xC000. WAVE_INVALIDFORMAT
    /// is zero, so HasFlag reports it as present in any value.
    /// </summary>
    [Flags]
    public enum WaveFormats : uint
    {
        WAVE_INVALIDFORMAT = 0x00000000,     /* invalid format */
        WAVE_FORMAT_1M08 = 0x00000001,       /* 11.025 kHz, Mono,   8-bit  */
        WAVE_FORMAT_1S08 = 0x00000002,       /* 11.025 kHz, Stereo, 8-bit  */
        WAVE_FORMAT_1M16 = 0x00000004,       /* 11.025 kHz, Mono,   16-bit */
        WAVE_FORMAT_1S16 = 0x00000008,       /* 11.025 kHz, Stereo, 16-bit */
        WAVE_FORMAT_2M08 = 0x00000010,       /* 22.05  kHz, Mono,   8-bit  */
        WAVE_FORMAT_2S08 = 0x00000020,       /* 22.05  kHz, Stereo, 8-bit  */
        WAVE_FORMAT_2M16 = 0x00000040,       /* 22.05  kHz, Mono,   16-bit */
        WAVE_FORMAT_2S16 = 0x00000080,       /* 22.05  kHz, Stereo, 16-bit */
        WAVE_FORMAT_4M08 = 0x00000100,       /* 44.1   kHz, Mono,   8-bit  */
        WAVE_FORMAT_4S08 = 0x00000200,       /* 44.1   kHz, Stereo, 8-bit  */
        WAVE_FORMAT_4M16 = 0x00000400,       /* 44.1   kHz, Mono,   16-bit */
        WAVE_FORMAT_4S16 = 0x00000800,       /* 44.1   kHz, Stereo, 16-bit */

        /// <summary>
        /// The 48 and 96 kHz bits continue the sequence after 0x800.
        /// </summary>
        WAVE_FORMAT_48M08 = 0x00001000,      /* 48     kHz, Mono,   8-bit  */
        WAVE_FORMAT_48S08 = 0x00002000,      /* 48     kHz, Stereo, 8-bit  */
        WAVE_FORMAT_48M16 = 0x00004000,      /* 48     kHz, Mono,   16-bit */
        WAVE_FORMAT_48S16 = 0x00008000,      /* 48     kHz, Stereo, 16-bit */

        WAVE_FORMAT_96M08 = 0x00010000,      /* 96     kHz, Mono,   8-bit  */
        WAVE_FORMAT_96S08 = 0x00020000,      /* 96     kHz, Stereo, 8-bit  */
        WAVE_FORMAT_96M16 = 0x00040000,      /* 96     kHz, Mono,   16-bit */
        WAVE_FORMAT_96S16 = 0x00080000       /* 96     kHz, Stereo, 16-bit */
    }
}
