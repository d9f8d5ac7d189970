/*
 * Declares the constants and native entry points used to talk to the ASI audio driver through
 * asihpi32.dll, using the stdcall calling convention. The enums mirror the driver's numeric codes:
 * error codes, adapter modes and properties, control types, sample formats, stream states, tuner
 * settings, mixer node types, clock sources and entity types. Callers cast the enum values to the
 * ushort or uint parameters the imports expect. The imports chain through handles:
 * HPI_SubSysCreate returns the subsystem pointer, HPI_MixerOpen turns it and an adapter index into
 * a mixer handle, and HPI_MixerGetControl or HPI_Object_BlockHandle with
 * HPI_Object_ParameterHandle turn that mixer handle into a control or parameter handle. Most
 * imports return a ushort status that can be compared with HPI_ERROR_CODES or passed to
 * HPI_GetErrorText.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Evvofen.ObvoRa.Devices.Configuration.ASI
{
    /// <summary>
    /// HPI Error Codes
    /// </summary>
    public enum HPI_ERROR_CODES : uint
    {
        /// <summary>
        /// The native calls return ushort, so a status must be cast to this uint enum before it is
        /// compared. No member has the value 0, so a zero status never matches a named code here.
        /// </summary>
        HPI_ERROR_INVALID_TYPE = 100,
        HPI_ERROR_INVALID_OBJ = 101,
        HPI_ERROR_INVALID_FUNC = 102,
        HPI_ERROR_INVALID_OBJ_INDEX = 103,
        HPI_ERROR_OBJ_NOT_OPEN = 104,
        HPI_ERROR_OBJ_ALREADY_OPEN = 105,
        HPI_ERROR_INVALID_RESOURCE = 106,
        HPI_ERROR_SUBSYSFINDADAPTERS_GETINFO = 107,
        HPI_ERROR_INVALID_RESPONSE = 108,
        HPI_ERROR_PROCESSING_MESSAGE = 109,
        HPI_ERROR_NETWORK_TIMEOUT = 110,
        HPI_ERROR_INVALID_HANDLE = 111,
        HPI_ERROR_UNIMPLEMENTED = 112,
        HPI_ERROR_NETWORK_TOO_MANY_CLIENTS = 113,
        HPI_ERROR_RESPONSE_BUFFER_TOO_SMALL = 114,
        HPI_ERROR_RESPONSE_MISMATCH = 115,
        HPI_ERROR_TOO_MANY_ADAPTERS = 200,
        HPI_ERROR_BAD_ADAPTER = 201,
        HPI_ERROR_BAD_ADAPTER_NUMBER = 202,
        HPI_DUPLICATE_ADAPTER_NUMBER = 203,
        HPI_ERROR_DSP_BOOTLOAD = 204,
        HPI_ERROR_DSP_SELFTEST = 205,
        HPI_ERROR_DSP_FILE_NOT_FOUND = 206,
        HPI_ERROR_DSP_HARDWARE = 207,
        HPI_ERROR_DOS_MEMORY_ALLOC = 208,
        /// <summary>
        /// This member has the same value, 208, as HPI_ERROR_DOS_MEMORY_ALLOC. Enum.ToString on 208
        /// may return either name, so compare numeric values rather than names.
        /// </summary>
        HPI_ERROR_MEMORY_ALLOC = 208,
        HPI_ERROR_PLD_LOAD = 209,
        HPI_ERROR_DSP_FILE_FORMAT = 210,
        HPI_ERROR_DSP_FILE_ACCESS_DENIED = 211,
        HPI_ERROR_DSP_FILE_NO_HEADER = 212,
        HPI_ERROR_DSP_FILE_READ_ERROR = 213,
        HPI_ERROR_DSP_SECTION_NOT_FOUND = 214,
        HPI_ERROR_DSP_FILE_OTHER_ERROR = 215,
        HPI_ERROR_DSP_FILE_SHARING_VIOLATION = 216,
        HPI_ERROR_DSP_FILE_NULL_HEADER = 217,
        HPI_ERROR_FLASH = 220,
        HPI_ERROR_BAD_CHECKSUM = 221,
        HPI_ERROR_BAD_SEQUENCE = 222,
        HPI_ERROR_FLASH_ERASE = 223,
        HPI_ERROR_FLASH_PROGRAM = 224,
        HPI_ERROR_FLASH_VERIFY = 225,
        HPI_ERROR_FLASH_TYPE = 226,
        HPI_ERROR_FLASH_START = 227,
        HPI_ERROR_RESERVED_1 = 290,
        HPI_ERROR_INVALID_STREAM = 300,
        HPI_ERROR_INVALID_FORMAT = 301,
        HPI_ERROR_INVALID_SAMPLERATE = 302,
        HPI_ERROR_INVALID_CHANNELS = 303,
        HPI_ERROR_INVALID_BITRATE = 304,
        HPI_ERROR_INVALID_DATASIZE = 305,
        HPI_ERROR_BUFFER_FULL = 306,
        HPI_ERROR_BUFFER_EMPTY = 307,
        HPI_ERROR_INVALID_DATA_TRANSFER = 308,
        HPI_ERROR_INVALID_PACKET_ORDER = 309,
        HPI_ERROR_INVALID_OPERATION = 310,
        HPI_ERROR_INCOMPATIBLE_SAMPLERATE = 311,
        HPI_ERROR_BAD_ADAPTER_MODE = 312,
        HPI_ERROR_TOO_MANY_CAPABILITY_CHANGE_ATTEMPTS = 313,
        HPI_ERROR_NO_INTERADAPTER_GROUPS = 314,
        HPI_ERROR_NO_INTERDSP_GROUPS = 315,
        HPI_ERROR_INVALID_NODE = 400,
        HPI_ERROR_INVALID_CONTROL = 401,
        HPI_ERROR_INVALID_CONTROL_VALUE = 402,
        HPI_ERROR_INVALID_CONTROL_ATTRIBUTE = 403,
        HPI_ERROR_CONTROL_DISABLED = 404,
        HPI_ERROR_CONTROL_I2C_MISSING_ACK = 405,
        /// <summary>
        /// This is an alias of HPI_ERROR_CONTROL_I2C_MISSING_ACK, since both are 405. No member has
        /// the value 406, so a status of 406 formats as a bare number.
        /// </summary>
        HPI_ERROR_I2C_MISSING_ACK = 405,
        HPI_ERROR_CONTROL_NOT_READY = 407,
        HPI_ERROR_NVMEM_BUSY = 450,
        HPI_ERROR_NVMEM_FULL = 451,
        HPI_ERROR_NVMEM_FAIL = 452,
        HPI_ERROR_I2C_BAD_ADR = 460,
        HPI_ERROR_ENTITY_TYPE_MISMATCH = 470,
        HPI_ERROR_ENTITY_ITEM_COUNT = 471,
        HPI_ERROR_ENTITY_TYPE_INVALID = 472,
        HPI_ERROR_ENTITY_ROLE_INVALID = 473,
        HPI_ERROR_CUSTOM = 600,
        HPI_ERROR_MUTEX_TIMEOUT = 700,
        HPI_ERROR_BACKEND_BASE = 900,
        /// <summary>
        /// 65535 is the largest ushort, so this code still fits in the ushort status the imports
        /// return.
        /// </summary>
        HPI_ERROR_ILLEGAL_CACHE_VALUE = 65535
    };

    /// <summary>
    /// HPI Adapter Modes
    /// </summary>
    public enum HPI_ADAPTER_MODES : uint
    {
        /// <summary>
        /// Values start at 1, so default(HPI_ADAPTER_MODES), which is 0, is not a named mode.
        /// </summary>
        HPI_ADAPTER_MODE_4OSTREAM = 1,
        HPI_ADAPTER_MODE_6OSTREAM = 2,
        HPI_ADAPTER_MODE_8OSTREAM = 3,
        HPI_ADAPTER_MODE_16OSTREAM = 4,
        HPI_ADAPTER_MODE_1OSTREAM = 5,
        HPI_ADAPTER_MODE_1 = 6,
        HPI_ADAPTER_MODE_2 = 7,
        HPI_ADAPTER_MODE_3 = 8,
        HPI_ADAPTER_MODE_MULTICHANNEL = 9,
        HPI_ADAPTER_MODE_12OSTREAM = 10,
        HPI_ADAPTER_MODE_9OSTREAM = 11,
        HPI_ADAPTER_MODE_MONO = 12,
        HPI_ADAPTER_MODE_LOW_LATENCY = 13
    };

    /// <summary>
    /// HPI Adapter Properties
    /// </summary>
    public enum HPI_ADAPTER_PROPERTIES : uint
    {
        HPI_ADAPTER_PROPERTY_ERRATA_1 = 1,
        HPI_ADAPTER_PROPERTY_GROUPING = 2,
        HPI_ADAPTER_PROPERTY_ENABLE_SSX2 = 3,
        HPI_ADAPTER_PROPERTY_SSX2_SETTING = 4,
        /// <summary>
        /// HPI_ADAPTER_PROPERTY_READONLYBASE and HPI_ADAPTER_PROPERTY_LATENCY share the value 256.
        /// A lookup or switch by value cannot tell them apart.
        /// </summary>
        HPI_ADAPTER_PROPERTY_READONLYBASE = 256,
        HPI_ADAPTER_PROPERTY_LATENCY = 256,
        HPI_ADAPTER_PROPERTY_GRANULARITY = 257,
        /// <summary>
        /// Property values go to HPI_AdapterGetProperty or HPI_AdapterSetProperty as ushort. For
        /// example, (ushort)HPI_ADAPTER_PROPERTY_CURCHANNELS passes 258, and every member here fits
        /// in 16 bits.
        /// </summary>
        HPI_ADAPTER_PROPERTY_CURCHANNELS = 258,
        HPI_ADAPTER_PROPERTY_SOFTWARE_VERSION = 259,
        HPI_ADAPTER_PROPERTY_MAC_ADDRESS_MSB = 260,
        HPI_ADAPTER_PROPERTY_MAC_ADDRESS_LSB = 261,
        HPI_ADAPTER_PROPERTY_EXTENDED_ADAPTER_TYPE = 262,
        HPI_ADAPTER_PROPERTY_LOGTABLEN = 263,
        HPI_ADAPTER_PROPERTY_LOGTABBEG = 264,
        HPI_ADAPTER_PROPERTY_IP_ADDRESS = 265,
        HPI_ADAPTER_PROPERTY_BUFFER_UPDATE_COUNT = 266,
        HPI_ADAPTER_PROPERTY_INTERVAL = 267,
        HPI_ADAPTER_PROPERTY_CAPS1 = 268,
        HPI_ADAPTER_PROPERTY_CAPS2 = 269,
        HPI_ADAPTER_PROPERTY_SYNC_HEADER_CONNECTIONS = 270,
        HPI_ADAPTER_PROPERTY_SUPPORTS_SSX2 = 271
    };

    /// <summary>
    /// HPI Adapter Mode Commands
    /// </summary>
    public enum HPI_ADAPTER_MODE_CMDS : uint
    {
        HPI_ADAPTER_MODE_SET = 0, /**< specify adapter mode to set */
        HPI_ADAPTER_MODE_QUERY = 1 /**< request current adapter modes */
    };

    /// <summary>
    /// HPI Channel Modes
    /// </summary>
    public enum HPI_CHANNEL_MODES : uint
    {
        HPI_CHANNEL_MODE_NORMAL = 1,
        HPI_CHANNEL_MODE_SWAP = 2,
        HPI_CHANNEL_MODE_LEFT_TO_STEREO = 3,
        HPI_CHANNEL_MODE_RIGHT_TO_STEREO = 4,
        HPI_CHANNEL_MODE_STEREO_TO_LEFT = 5,
        HPI_CHANNEL_MODE_STEREO_TO_RIGHT = 6,
        /// <summary>
        /// HPI_CHANNEL_MODE_LAST repeats the value of HPI_CHANNEL_MODE_STEREO_TO_RIGHT, so a range
        /// check over the valid modes is 1 through LAST, inclusive.
        /// </summary>
        HPI_CHANNEL_MODE_LAST = 6
    };

    /// <summary>
    /// HPI Controls
    /// </summary>
    public enum HPI_CONTROLS : uint
    {
        /// <summary>
        /// Passed as the wControlType argument of HPI_MixerGetControl after a ushort cast. The
        /// values are not contiguous: 10, 12, 13 and 14 have no member.
        /// </summary>
        HPI_CONTROL_GENERIC = 0,
        HPI_CONTROL_CONNECTION = 1,
        HPI_CONTROL_VOLUME = 2,
        HPI_CONTROL_METER = 3,
        HPI_CONTROL_MUTE = 4,
        HPI_CONTROL_MULTIPLEXER = 5,
        HPI_CONTROL_AESEBU_TRANSMITTER = 6,
        /// <summary>
        /// Several controls have two names with one value (6, 7 and 19). When formatting by name,
        /// either spelling may come back.
        /// </summary>
        HPI_CONTROL_AESEBUTX = 6,
        HPI_CONTROL_AESEBU_RECEIVER = 7,
        HPI_CONTROL_AESEBURX = 7,
        HPI_CONTROL_LEVEL = 8,
        HPI_CONTROL_TUNER = 9,
        HPI_CONTROL_VOX = 11,
        HPI_CONTROL_CHANNEL_MODE = 15,
        HPI_CONTROL_BITSTREAM = 16,
        HPI_CONTROL_SAMPLECLOCK = 17,
        HPI_CONTROL_MICROPHONE = 18,
        HPI_CONTROL_PARAMETRIC_EQ = 19,
        HPI_CONTROL_EQUALIZER = 19,
        HPI_CONTROL_COMPANDER = 20,
        HPI_CONTROL_COBRANET = 21,
        HPI_CONTROL_TONEDETECTOR = 22,
        HPI_CONTROL_SILENCEDETECTOR = 23,
        HPI_CONTROL_PAD = 24,
        HPI_CONTROL_SRC = 25,
        HPI_CONTROL_UNIVERSAL = 26,
        /// <summary>
        /// HPI_CONTROL_LAST_INDEX equals HPI_CONTROL_UNIVERSAL, so a loop bound using it must be
        /// inclusive to reach 26.
        /// </summary>
        HPI_CONTROL_LAST_INDEX = 26
    };

    /// <summary>
    /// HPI Formats
    /// </summary>
    public enum HPI_FORMATS : uint
    {
        /// <summary>
        /// HPI_FORMAT_MIXER_NATIVE is 0, so an uninitialised format field reads as this member, not
        /// as HPI_FORMAT_UNDEFINED.
        /// </summary>
        HPI_FORMAT_MIXER_NATIVE = 0,
        HPI_FORMAT_PCM8_UNSIGNED = 1,
        HPI_FORMAT_PCM16_SIGNED = 2,
        HPI_FORMAT_MPEG_L1 = 3,
        HPI_FORMAT_MPEG_L2 = 4,
        HPI_FORMAT_MPEG_L3 = 5,
        HPI_FORMAT_DOLBY_AC2 = 6,
        HPI_FORMAT_DOLBY_AC3 = 7,
        HPI_FORMAT_PCM16_BIGENDIAN = 8,
        HPI_FORMAT_AA_TAGIT1_HITS = 9,
        HPI_FORMAT_AA_TAGIT1_INSERTS = 10,
        HPI_FORMAT_PCM32_SIGNED = 11,
        HPI_FORMAT_RAW_BITSTREAM = 12,
        HPI_FORMAT_AA_TAGIT1_HITS_EX1 = 13,
        HPI_FORMAT_PCM32_FLOAT = 14,
        HPI_FORMAT_PCM24_SIGNED = 15,
        HPI_FORMAT_OEM1 = 16,
        HPI_FORMAT_OEM2 = 17,
        /// <summary>
        /// 65535, the largest ushort, marks the undefined format, apart from the numbered formats 0
        /// through 17.
        /// </summary>
        HPI_FORMAT_UNDEFINED = 65535
    };

    /// <summary>
    /// HPI States
    /// </summary>
    public enum HPI_STREAM_STATES : uint
    {
        /// <summary>
        /// Values start at 1, so a state read as 0 matches no member.
        /// </summary>
        HPI_STATE_STOPPED = 1,
        HPI_STATE_PLAYING = 2,
        HPI_STATE_RECORDING = 3,
        HPI_STATE_DRAINED = 4,
        HPI_STATE_SINEGEN = 5,
        HPI_STATE_WAIT = 6
    };

    /// <summary>
    /// HPI Tuner Bands
    /// </summary>
    public enum HPI_TUNER_BAND : uint
    {
        HPI_TUNER_BAND_AM = 1,
        HPI_TUNER_BAND_FM = 2,
        HPI_TUNER_BAND_TV_NTSC_M = 3,
        /// <summary>
        /// HPI_TUNER_BAND_TV is an alias of HPI_TUNER_BAND_TV_NTSC_M (both 3), and
        /// HPI_TUNER_BAND_LAST aliases HPI_TUNER_BAND_TV_SECAM_L (both 9).
        /// </summary>
        HPI_TUNER_BAND_TV = 3,
        HPI_TUNER_BAND_FM_STEREO = 4,
        HPI_TUNER_BAND_AUX = 5,
        HPI_TUNER_BAND_TV_PAL_BG = 6,
        HPI_TUNER_BAND_TV_PAL_I = 7,
        HPI_TUNER_BAND_TV_PAL_DK = 8,
        HPI_TUNER_BAND_TV_SECAM_L = 9,
        HPI_TUNER_BAND_LAST = 9
    };

    /// <summary>
    /// HPI Tuner Levels
    /// </summary>
    public enum HPI_TUNER_LEVEL : uint
    {
        /// <summary>
        /// HPI_TUNER_LEVEL_AVERAGE is 0, so it is also the default value of this enum.
        /// </summary>
        HPI_TUNER_LEVEL_AVERAGE = 0,
        HPI_TUNER_LEVEL_RAW = 1
    };

    /// <summary>
    /// HPI Tuner Modes
    /// </summary>
    /// <remarks>
    /// " HPI_TunerSetMode()" receives a mode and a value. Valid modes include the following constants.
    /// For each mode constant, two value constants follow it. The first value constant turns the mode off
    /// and the second value constant turns the mode on. For some modes multiple values are allowed.
    /// </remarks>
    /// <example>
    /// Turning Radio Station System (RSS) off requires the following commands.
    /// <code>
    /// HPI_TunerSetMode( Handle, HPI_TUNER_MODE_RSS, HPI_TUNER_MODE_RSS_DISABLE);
    /// </code>
    /// Turning Radio Station Data System or Radio Broadcasting Data System (RDS or RBDS) On requires the following commands.
    /// <code>
    /// HPI_TunerSetMode(Handle, HPI_TUNER_MODE_RDS, HPI_TUNER_MODE_RDS_RDS);
    /// or
    /// HPI_TunerSetMode(Handle, HPI_TUNER_MODE_RDS, HPI_TUNER_MODE_RDS_RBDS);
    /// </code>
    /// Note that RDS may be turned back off with the command shown above, using the MODE_RDS_DISABLE value.
    /// </example>
    public enum HPI_TUNER_MODES : uint
    {
        HPI_TUNER_MODE_RSS = 1,
        HPI_TUNER_MODE_RDS = 2
    };

    /// <summary>
    /// HPI Tuner Mode Values
    /// </summary>
    public enum HPI_TUNER_MODE_VALUES : uint
    {
        /// <summary>
        /// The disable values share 0, and HPI_TUNER_MODE_RSS_ENABLE shares 1 with
        /// HPI_TUNER_MODE_RDS_RDS. A value only has meaning next to the HPI_TUNER_MODES member it
        /// is paired with, and formatting 1 may print either name.
        /// </summary>
        HPI_TUNER_MODE_RSS_DISABLE = 0,
        HPI_TUNER_MODE_RDS_DISABLE = 0,
        HPI_TUNER_MODE_RSS_ENABLE = 1,
        HPI_TUNER_MODE_RDS_RDS = 1,
        HPI_TUNER_MODE_RDS_RBDS = 2
    };

    /// <summary>
    /// HPI Tuner Status Bits
    /// </summary>
    public enum HPI_TUNER_STATUS_BITS : uint
    {
        /// <summary>
        /// These are single-bit masks, but the enum has no Flags attribute, so a combined status
        /// such as 0x1000 | 0x2000 = 0x3000 formats as a plain number. Test one bit with (status
        /// &amp; (uint)HPI_TUNER_PLL_LOCKED) != 0.
        /// </summary>
        HPI_TUNER_VIDEO_COLOR_PRESENT = 0x0001,
        HPI_TUNER_VIDEO_IS_60HZ = 0x0020,
        HPI_TUNER_VIDEO_HORZ_SYNC_MISSING = 0x0040,
        HPI_TUNER_VIDEO_STATUS_VALID = 0x0100,
        HPI_TUNER_DIGITAL = 0x0200,
        HPI_TUNER_MULTIPROGRAM = 0x0400,
        HPI_TUNER_PLL_LOCKED = 0x1000,
        HPI_TUNER_FM_STEREO = 0x2000
    };

    /// <summary>
    /// HPI Destination Nodes
    /// </summary>
    public enum HPI_DESTNODES : uint
    {
        /// <summary>
        /// Destination node types occupy 200 to 207 and source node types 100 to 111, so a value
        /// alone shows which side it belongs to. They reach HPI_MixerGetControl and
        /// HPI_Object_BlockHandle as ushort, next to an index that picks which node of that type is
        /// meant.
        /// </summary>
        HPI_DESTNODE_NONE = 200,
        HPI_DESTNODE_ISTREAM = 201,
        HPI_DESTNODE_LINEOUT = 202,
        HPI_DESTNODE_AESEBU_OUT = 203,
        HPI_DESTNODE_RF = 204,
        HPI_DESTNODE_SPEAKER = 205,
        HPI_DESTNODE_COBRANET = 206,
        HPI_DESTNODE_ANALOG = 207,
        /// <summary>
        /// HPI_DESTNODE_LAST_INDEX repeats HPI_DESTNODE_ANALOG, so iterate from HPI_DESTNODE_NONE
        /// to HPI_DESTNODE_LAST_INDEX inclusive.
        /// </summary>
        HPI_DESTNODE_LAST_INDEX = 207
    };

    /// <summary>
    /// HPI Source Nodes
    /// </summary>
    public enum HPI_SOURCENODES : uint
    {
        HPI_SOURCENODE_NONE = 100,
        HPI_SOURCENODE_OSTREAM = 101,
        HPI_SOURCENODE_LINEIN = 102,
        HPI_SOURCENODE_AESEBU_IN = 103,
        HPI_SOURCENODE_TUNER = 104,
        HPI_SOURCENODE_RF = 105,
        HPI_SOURCENODE_CLOCK_SOURCE = 106,
        HPI_SOURCENODE_RAW_BITSTREAM = 107,
        HPI_SOURCENODE_MICROPHONE = 108,
        HPI_SOURCENODE_COBRANET = 109,
        HPI_SOURCENODE_ANALOG = 110,
        HPI_SOURCENODE_ADAPTER = 111,
        /// <summary>
        /// HPI_SOURCENODE_LAST_INDEX repeats HPI_SOURCENODE_ADAPTER (111), so any inclusive loop up
        /// to it covers all twelve source node values.
        /// </summary>
        HPI_SOURCENODE_LAST_INDEX = 111
    };

    /// <summary>
    /// HPI Sample Clock Sources
    /// </summary>
    /// <example>
    ///  HPI v4.05 e.g. sample clock select input sources
    ///  ===========================================
    ///  dest=HPI_SOURCENODE_CLOCK_SOURCE, index     source
    ///      0		ADAT 1
    ///      1		AES/EBU 1
    ///      2		AES/EBU 2
    ///      3		WORD CLOCK IN
    /// </example>
    public enum HPI_SAMPLECLOCK_SOURCES : uint
    {
        /// <summary>
        /// Only three values are named (1, 8 and 10), and HPI_SAMPLECLOCK_SOURCE_LAST aliases
        /// HPI_SAMPLECLOCK_SOURCE_PREV_MODULE. A range check against LAST does not prove that a
        /// value is one of these members.
        /// </summary>
        HPI_SAMPLECLOCK_SOURCE_LOCAL = 1,
        HPI_SAMPLECLOCK_SOURCE_NETWORK = 8,
        HPI_SAMPLECLOCK_SOURCE_PREV_MODULE = 10,
        HPI_SAMPLECLOCK_SOURCE_LAST = 10
    };

    /// <summary>
    /// HPI Entity Types
    /// </summary>
    public enum EntityType : uint
    {
        /// <summary>
        /// No values are given, so members number from 0 in order: entity_type_null is 0,
        /// entity_type_int is 3 and entity_type_boolean is 11. LAST_ENTITY_TYPE becomes 12, the
        /// count of the members before it. These numbers go to the native HPI_Object calls, so
        /// inserting or reordering a member shifts every value after it.
        /// </summary>
        entity_type_null,
        entity_type_sequence,
        entity_type_reference,
        entity_type_int,
        entity_type_float,
        entity_type_double,
        entity_type_cstring,
        entity_type_octet,
        entity_type_ip4_address,
        entity_type_ip6_address,
        entity_type_mac_address,
        entity_type_boolean,
        LAST_ENTITY_TYPE
    };

    /// <summary>
    /// HPI Pinvoke32 Methods
    /// </summary>
    static internal class Hpi_Pinvoke32
    {
        /// <summary>
        /// SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on each call under
        /// .NET Framework. The byte array is passed as a pointer to its first element with no
        /// length, so any terminator the native side reads must already be in the array.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_SubSysSetHostNetworkInterface")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_SubSysSetHostNetworkInterface(IntPtr phSubSys, byte[] szInterface);

        /// <summary>
        /// The returned pointer is the subsystem handle that the mixer, adapter and control imports
        /// take as their first argument. It is released by HPI_SubSysFree.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_SubSysCreate")]
        public static extern IntPtr HPI_SubSysCreate();

        /// <summary>
        /// The adapter index is a ushort here, while HPI_SubSysGetAdapter yields a uint, so the
        /// caller narrows it. The mixer handle written to mixer feeds HPI_MixerGetControl,
        /// HPI_MixerClose and the HPI_Object block calls.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_MixerOpen")]
        public static extern ushort HPI_MixerOpen(IntPtr subSys, ushort adapterIndex, out uint mixer);

        /// <summary>
        /// This call takes the subsystem pointer as well as the mixer handle, so it has to run
        /// before HPI_SubSysFree releases that pointer.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_MixerClose")]
        public static extern ushort HPI_MixerClose(IntPtr phSubSys, uint hMixer);

        /// <summary>
        /// Example: a volume control between line in 0 and line out 0 is requested with
        /// (ushort)HPI_SOURCENODE_LINEIN = 102, index 0, (ushort)HPI_DESTNODE_LINEOUT = 202, index
        /// 0 and (ushort)HPI_CONTROL_VOLUME = 2. The control handle is returned through phControl.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_MixerGetControl")]
        public static extern ushort HPI_MixerGetControl(IntPtr phSubSys, uint hMixer, ushort wSrcNodeType, ushort wSrcNodeTypeIndex, ushort wDstNodeType, ushort wDstNodeTypeIndex, ushort wControlType, out uint phControl);

        /// <summary>
        /// No array length is passed, so the array must be at least as long as the number of
        /// entries the native side reads for this control.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_VolumeSetGain")]
        public static extern ushort HPI_VolumeSetGain(IntPtr phSubSys, uint hControl, [MarshalAs(UnmanagedType.LPArray)] short[] anGain0_01dB);

        /// <summary>
        /// A short array is blittable and is pinned during the call, so values the native side
        /// writes into it are visible in the caller's array afterwards.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_VolumeGetGain")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_VolumeGetGain(IntPtr phSubSys, uint hControl, [MarshalAs(UnmanagedType.LPArray)] short[] anGain0_01dB);

        /// <summary>
        /// Attack and decay are each passed as an unsigned 16-bit value on a meter control handle.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_MeterSetRmsBallistics")]
        public static extern ushort HPI_MeterSetRmsBallistics(IntPtr phSubSys, uint hControl, ushort nAttack, ushort nDecay);

        /// <summary>
        /// This follows the same pattern as HPI_VolumeGetGain: the caller supplies a short array,
        /// and the driver writes RMS values into the pinned array.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_MeterGetRms")]
        public static extern ushort HPI_MeterGetRms(IntPtr phSubSys, uint hControl, [MarshalAs(UnmanagedType.LPArray)] short[] anRmsdB);

        /// <summary>
        /// dwMaxByteCount limits how much is read into pbData, so pbData must be at least that
        /// long. pdwByteCount receives the number of bytes actually returned.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Cobranet_HmiRead")]
        public static extern ushort HPI_Cobranet_HmiRead(IntPtr phSubSys, uint hControl, uint dwHmiAddress, uint dwMaxByteCount, out uint pdwByteCount, [MarshalAs(UnmanagedType.LPArray)] byte[] pbData);

        /// <summary>
        /// pbData is passed as a pointer along with dwMaxByteCount, so the array must hold at least
        /// that many bytes.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Cobranet_HmiWrite")]
        public static extern ushort HPI_Cobranet_HmiWrite(IntPtr phSubSys, uint hControl, uint dwHmiAddress, uint dwMaxByteCount, [MarshalAs(UnmanagedType.LPArray)] byte[] pbData);

        /// <summary>
        /// ipAddress is passed by ref, so it must be assigned before the call. The driver writes
        /// the address into it as a single uint.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Cobranet_GetIPaddress")]
        public static extern ushort HPI_Cobranet_GetIPaddress(IntPtr phSubSys, uint hControl, ref uint ipAddress);

        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Cobranet_SetIPaddress")]
        public static extern ushort HPI_Cobranet_SetIPaddress(IntPtr phSubSys, uint hControl, uint ipAddress);

        /// <summary>
        /// This is the static-address counterpart of HPI_Cobranet_GetIPaddress and uses the same
        /// ref uint pattern.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Cobranet_GetStaticIPaddress")]
        public static extern ushort HPI_Cobranet_GetStaticIPaddress(IntPtr phSubSys, uint hControl, ref uint ipAddress);

        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Cobranet_SetStaticIPaddress")]
        public static extern ushort HPI_Cobranet_SetStaticIPaddress(IntPtr phSubSys, uint hControl, uint ipAddress);

        /// <summary>
        /// Returns no status. The subsystem pointer must not be passed to any other import after
        /// this call.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_SubSysFree")]
        public static extern void HPI_SubSysFree(IntPtr subSys);

        /// <summary>
        /// A string parameter with no CharSet setting is marshaled as an ANSI, null-terminated
        /// string.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Object_UriToHandle")]
        public static extern ushort HPI_Object_UriToHandle(string uri, out uint objectHandle);

        /// <summary>
        /// The StringBuilder must be given enough capacity before the call, because the native side
        /// writes the text into a buffer of that capacity. No status is returned.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_GetErrorText")]
        public static extern void HPI_GetErrorText(ushort error, [MarshalAs(UnmanagedType.LPStr)] StringBuilder errText);

        /// <summary>
        /// The count bounds the iterator for HPI_SubSysGetAdapter. For example, numAdapters = 2
        /// means iterators 0 and 1.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_SubSysGetNumAdapters")]
        public static extern ushort HPI_SubSysGetNumAdapters(IntPtr subSys, out int numAdapters);

        /// <summary>
        /// The iterator is a position from 0 to numAdapters - 1, not an adapter index. The adapter
        /// index comes back through adapterIndex.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_SubSysGetAdapter")]
        public static extern ushort HPI_SubSysGetAdapter(IntPtr subSys, int iterator, out uint adapterIndex, out ushort adapterType);

        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_SubSysGetVersionEx")]
        public static extern ushort HPI_SubSysGetVersionEx(IntPtr subSys, out uint version);

        /// <summary>
        /// The property is an HPI_ADAPTER_PROPERTIES value cast to ushort, and param1 and param2
        /// receive the two 16-bit halves of the result for that property.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_AdapterGetProperty")]
        public static extern ushort HPI_AdapterGetProperty(IntPtr subSys, ushort adapterIndex, ushort property, out ushort param1, out ushort param2);

        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_AdapterSetProperty")]
        public static extern ushort HPI_AdapterSetProperty(IntPtr subSys, ushort adapterIndex, ushort property, ushort param1, ushort param2);

        /// <summary>
        /// Level gain uses the same array convention as HPI_VolumeSetGain, with one short per
        /// entry, no length argument and the array pinned during the call.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_LevelSetGain")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_LevelSetGain(IntPtr phSubSys, uint hControl, [MarshalAs(UnmanagedType.LPArray)] short[] anGain0_01dB);

        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_LevelGetGain")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_LevelGetGain(IntPtr phSubSys, uint hControl, [MarshalAs(UnmanagedType.LPArray)] short[] anGain0_01dB);

        /// <summary>
        /// The on or off state is passed as a ushort flag on a microphone control handle.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Microphone_SetPhantomPower")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Microphone_SetPhantomPower(IntPtr phSubSys, uint hControl, ushort wOnOff);

        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Microphone_GetPhantomPower")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Microphone_GetPhantomPower(IntPtr phSubSys, uint hControl, out ushort pwOnOff);

        /// <summary>
        /// The HPI_Object imports take no subsystem pointer. They start from the mixer handle of
        /// HPI_MixerOpen, and param_count is passed by ref so it carries a value both in and out.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Object_BlockParameters")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_BlockParameters(uint hMixer, uint block, out uint parameters, ref nuint param_count);

        /// <summary>
        /// Node types and indices follow the same scheme as HPI_MixerGetControl. block_name is
        /// passed as a raw byte pointer, so the caller encodes the name and supplies any
        /// terminator. The handle from phBlock feeds HPI_Object_ParameterHandle.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Object_BlockHandle")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_BlockHandle(uint hMixer, ushort wSrcNodeType, ushort wSrcNodeTypeIndex, ushort wDstNodeType, ushort wDstNodeTypeIndex, [MarshalAs(UnmanagedType.LPArray)] byte[] block_name, out uint phBlock);

        /// <summary>
        /// Takes the block handle from HPI_Object_BlockHandle and returns a parameter handle for
        /// HPI_Object_GetValue or HPI_Object_SetValue. parameter_name follows the same byte-array
        /// convention as block_name.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Object_ParameterHandle")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_ParameterHandle(uint hMixer, uint hBlock, [MarshalAs(UnmanagedType.LPArray)] byte[] parameter_name, out uint phParameter);

        /// <summary>
        /// The caller owns the memory behind value: it allocates it, for example with
        /// Marshal.AllocHGlobal, reads the result after the call and frees it. This overload takes
        /// the type as a plain uint and the count and size as nuint.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Object_GetValue")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_GetValue(uint h, uint type, nuint count, IntPtr value, nuint value_size);
        /// <summary>
        /// This overload shares the same entry point but takes the type as EntityType, so passing
        /// an enum member selects it. The enum's number is what crosses the boundary, for example
        /// entity_type_int as 3.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Object_GetValue")]
        public static extern ushort HPI_Object_GetValue(uint objectHandle, EntityType type, uint count, IntPtr value, uint valueSize);

        /// <summary>
        /// value points to caller-allocated memory holding the data to write. That memory only has
        /// to stay valid for the duration of the call.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Object_SetValue")]
        public static extern ushort HPI_Object_SetValue(uint objectHandle, EntityType type, uint count, IntPtr value, uint valueSize);
        /// <summary>
        /// This overload mirrors the uint and nuint form of HPI_Object_GetValue. A call with a uint
        /// type selects it, because no implicit conversion from uint to EntityType exists.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Object_SetValue")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_SetValue(uint h, uint type, nuint count, IntPtr value, nuint value_size);

        /// <summary>
        /// value_size and value_count are passed by ref, so the caller sets them before the call
        /// and reads back what the driver writes into them.
        /// </summary>
        [DllImport("asihpi32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "HPI_Object_GetInfo")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern ushort HPI_Object_GetInfo(uint hObject, uint type, uint role, IntPtr value, ref nuint value_size, ref nuint value_count);

    }
}
