/*
 * Lists NodeMonitor message IDs and the ushort codes that identify system types. Among the message
 * IDs, only RespondNetworkStatus is a reply in its own right. Its value, 0x8001, is the
 * RequestNetworkStatus value with 0x8000 added. The SystemTypes codes mix hexadecimal and decimal
 * literals, so compare values numerically rather than by how they are written. No two members
 * share a value.
 */
namespace Evvofen.Garrinor.Messages.Objects.NodeMonitor
{
    public enum MessageID : int
    {
        RequestNetworkStatus            = 0x0001, // Returns RespondNetworkStatus
        RespondNetworkStatus            = 0x8001,
        BroadcastNetworkConnectStatus   = 0x0002, // Send only. No response
        SetDate                         = 0x0004, // Returns GenericResponse
        SetTime                         = 0x0005, // Returns GenericResponse
        GetTime                         = 0x0007, // Returns RespondNetworkStatus
        ResetNode                       = 0x000a, // Returns RespondNetworkStatus
    }

    /// <summary>
    /// Casting any ushort to SystemTypes succeeds even when no member matches, so use
    /// Enum.IsDefined to check whether a code has a name.
    /// </summary>
    public enum SystemTypes : ushort
    {
        Ddc = 0x0200,
        Mic528CM1 = 0x0520,
        Mic528CM2 = 0x0521,
        Mic520CM1 = 0x0530,
        Mic520CM2 = 0x0531,
        Mic530 = 0x0541,
        Mic525 = 0x0542,
        Mic524 = 0x0540,
        T9160Ipau = 0x0610,
        T9160MT48 = 0x0616,
        TitanNdu = 0x0600,
        T9008Dsp = 0x0601,
        T9016Dsp = 0x0602,
        T9024Dsp = 0x0603,
        T9032Dsp = 0x0604,
        T9116Zop = 0x0612,
        Titanbridge = 0x0620,
        T9032MT = 0x0621,
        T9032NS = 0x0622,
        T9032Lvio = 0x0623,
        T9064Lvio = 0x0624,
        T9016RY = 0x0625,
        T9032RY = 0x0626,
        T9040Nlr = 0x0627,
        Icm = 0x0701,
        Srm = 0x0702,
        Lir1012 = 0x0851,
        AtlasIPSpeaker = 0x0900, // 2304
        /// <summary>
        /// The decimal values continue from AtlasIPSpeaker (2304): 2305 to 2309 are 0x0901 to
        /// 0x0905.
        /// </summary>
        I8Sck =2305,
        I8Smck = 2306,
        I8Scck = 2307,
        IpsZC = 2308,
        Ipx = 2309,
        /// <summary>
        /// 5398 in decimal equals 0x1516.
        /// </summary>
        LI1516 = 5398,
        Bas1544 = 0x1544,
        CS550 = 0x0550,
        CS570 = 0x0570,
        CS570D = 0x0571,
        CS5450 = 0x5410,
        CS5416 = 0x5411,
        IPCSDTouch = 0x0560,
        DNA2404D = 0x7801,
        ZOP1544 = 0x7810,
        ZOP1544C = 0x7820,
        DZM5404 = 0x5420,
        DZM5432 = 0x5421,
        T112Amplifier = 0x1120,
        T112Controller = 0x1121,
        T112CAmplifier = 0x1130,
        T112CController = 0x1131,
        MSCS571C = 0x0572,
        MSCS571D = 0x0573
    }
}
