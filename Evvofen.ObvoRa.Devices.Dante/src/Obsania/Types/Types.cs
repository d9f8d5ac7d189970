using System;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Types
{
    /// <summary>
    /// Byte-backed so each member casts straight to one byte of a message.
    /// </summary>
    public enum AccCommander : byte
    {
            ACC_CMDER_AMOR = 160,
            ACC_CMDER_BLE = 168,
            ACC_CMDER_COMMON = 170,
    }

    public enum AccCustomer : byte
    {
        /// <summary>
        /// 255 is the same value used for any amplifier in AccAmplifier.
        /// </summary>
        ACC_CUST_ANY = 255,
            ACC_CUST_OBSANIA = 85,
    }

    public enum AccAmplifier : byte
    {
        /// <summary>
        /// ACC_AMP_ANY and ACC_AMP_ALL are both 255, so they cannot be told apart once converted to
        /// a byte.
        /// </summary>
        ACC_AMP_ANY = 255,
            /// <summary>
            /// Has the same value, 170, as AccCommander.ACC_CMDER_COMMON.
            /// </summary>
            ACC_AMP_COMMON = 170,
            ACC_AMP_ALL = 255,
            ACC_AMP_ALINKON = 1,
            ACC_AMP_D21 = 2,
            ACC_AMP_D31 = 3,
            ACC_AMP_SB21 = 6,
            ACC_AMP_G31 = 7,
            ACC_AMP_G21 = 8,
            ACC_AMP_D21P = 9,
            ACC_AMP_GA150 = 16,
            ACC_AMP_GA300 = 19,
            ACC_AMP_GA600 = 22,
            ACC_AMP_J21 = 34,
            ACC_AMP_J31 = 35,
            ACC_AMP_GA470_Z1 = 71,
            ACC_AMP_GA470_Z2 = 72,
            ACC_AMP_M4 = 10,
            ACC_AMP_M3 = 11,
            ACC_AMP_M2 = 12,
            ACC_AMP_ASP01 = 13,
            ACC_AMP_M2A = 14,
            ACC_AMP_KRH1002 = 84,
            ACC_AMP_KRH1003 = 85,
            ACC_AMP_KRH1004 = 86,
            ACC_AMP_KRX1000 = 97,
            ACC_AMP_JS001 = 15,
            ACC_AMP_RM12 = 124,
            ACC_AMP_ED003 = 211,
            ACC_AMP_ED004 = 212,
            ACC_AMP_ED005 = 213,
            ACC_AMP_SD001 = 214,
            ACC_AMP_XC001 = 215,
            ACC_AMP_AL003 = 216,
            ACC_AMP_AL003M = 219,
            ACC_AMP_AL006 = 224,
    }

    public enum AccCommand : byte
    {
        ACC_CMD_OUTLV    = 4,      /* command code of Level of Output */
        ACC_CMD_OUTM     = 5,      /* command code of Input and output mode */
        ACC_CMD_CHKBTL   = 6,      /* command code of Lookback signal check */
        ACC_CMD_CHKSS    = 7,      /* command code of Signal check / test oscillator ON or OFF */
        ACC_CMD_MVOL     = 8,      /* command code of Master volume up / down */
        ACC_CMD_SRCVOL   = 9,      /* command code of Source volume up / down */
        ACC_CMD_OUTVOL   = 10,     /* command code of Channel volume up / down */
        ACC_CMD_BCSTSP   = 11,     /* command code of Broadcast source channel select setting */
        ACC_CMD_BCSTVOL  = 12,     /* command code of Broadcast source volume */
        ACC_CMD_GRPSP    = 13,     /* command code of Multichannel group settin */
        ACC_CMD_GRPVOL   = 14,     /* command code of Multichannel group volume */
        ACC_CMD_GRPMEMS  = 15,     /* command code of Multichannel group membership */
        ACC_CMD_SSEN     = 16,     /* command code of Stand by mode */
        ACC_CMD_SRCTYP   = 31,     /* command code of Source type setting */
        ACC_CMD_SRCTOUT  = 32,     /* command code of Source and output restriction setting */
        ACC_CMD_LSRCTOUT = 33,     /* command code of Line input source output */
        ACC_CMD_HLPF     = 34,     /* command code of High pass filter */
        ACC_CMD_IRPKG    = 35,     /* command code of Internal routing package */
        ACC_CMD_LBLCROL  = 38,     /* command code of Level check OF level during lookback */
        ACC_CMD_PHSHF    = 41,     /* command code of Phase shift */
        ACC_CMD_DTIME    = 43,     /* command code of Delay */
        ACC_CMD_PLIM     = 44,     /* command code of Peak limit level of limiter */
        ACC_CMD_WUM      = 45,     /* command code of WU mode */
        ACC_CMD_NITM     = 46,     /* command code of NI-timer */
        ACC_CMD_ATKTI    = 47,     /* command code of Attack time */
        ACC_CMD_RELTI    = 48,     /* command code of Release time */
        ACC_CMD_SFACDEF  = 52,     /* command code of Factory default reset */
        ACC_CMD_POWOC    = 53,     /* command code of Power on mode */
        ACC_CMD_SRCPRY   = 54,     /* command code of Source priority */
        ACC_CMD_PEQ      = 74,     /* command code of Parametric EQ */
        ACC_CMD_MTE      = 82,     /* command code of Message output */
        ACC_CMD_FWVER    = 161,    /* command code of Firmware version */
        ACC_CMD_GEQ      = 164,    /* command code of Graphical EQ */
        ACC_CMD_ACCT     = 176,    /* command code of Account */
        ACC_CMD_CARGO    = 209,    /* command code of Cargo setting */
        ACC_CMD_LINKAMP  = 224,    /* command code of Link master destortion */
        ACC_CMD_LINUGEQ  = 225,    /* command code of Linked Unit GEQ */
        ACC_CMD_LINUPEQ  = 226,    /* command code of Linked Unit PEQ */
        ACC_CMD_LINALD   = 227,    /* command code of Linked Unit All, deviced by Different Gain */
        /// <summary>
        /// Has the same value as ACC_CMD_LINALD (227), so either name produces the same byte, and
        /// converting 227 back to a name can give either one.
        /// </summary>
        ACC_CMD_READ_PARAMETERS = 227,    /* command code of Read Parameters */
        ACC_CMD_DDGCB    = 228,    /* command code of Different Gain Compression Balance */
        ACC_CMD_DDPCB    = 229,    /* command code of Different Gain Peak Compression Balance */
        ACC_CMD_RENAME   = 233,    /* command code of Amplifier name */
        ACC_CMD_LOG      = 234,    /* command code of Protect log information */
        ACC_CMD_LEC      = 235,    /* command code of Led Colour */
        ACC_CMD_USER_PRESET = 236,    /* command code of User Preset*/
        ReadSpecifyParameters = 237,  	  /* command code of Read Specilfy Parameters */
        /// <summary>
        /// These two values are not command codes; they share the byte range with the commands, and
        /// PRESET_INDEX_TO_DEFAULT has the same value, 1, as no other member here, while 0 is not
        /// taken by any command.
        /// </summary>
        PRESET_INDEX_INDEX_DATA = 0x00,
        PRESET_INDEX_TO_DEFAULT = 0x01,

        ACC_CMD_SWRESET   = 240,    /* command code of Memory clear setting after semi-reset (SWRESET) */
        ACC_CMD_EEBLOAD   = 241,    /* command code of Load from eEPROMB setting after semi-reset (SWRESET) */
        ACC_CMD_SPDAMP    = 243,	  /* command code of Serial port auto mode position Change */
        ACC_CMD_SPDLCM     = 244,    /* command code of Serial port auto mode position for the various Control Device */
        ACC_CMD_CFS       = 248,	   /* command code of Copy for the System */
        ACC_CMD_SGFS      = 249	   /* command code of Settings Grouping for the System */
    }

    /// <summary>
    /// Members number from 0 in declaration order, so inserting a member in the middle shifts the
    /// values of all members after it.
    /// </summary>
    enum AccFirmwareStorageFunction
    {
        Checksum = 0,
        Version,
        Resume

    };

    /// <summary>
    /// Implicitly numbered 0, 1, 2; adding a type other than at the end changes the values already
    /// in use.
    /// </summary>
    enum AccFirmwareStorageType
    {
        Amplifier = 0,
        StorageManagerFirmware,
        DanteFirmware

    };



}
