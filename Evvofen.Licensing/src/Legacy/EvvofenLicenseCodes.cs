/*
 * Shared constants for the older registry-based licensing: registry paths for each system type, a
 * one-byte code per product, a sanity-check byte and the SystemType strings. LicenseProvider
 * writes its SystemType value under the same vACS registry path.
 */
namespace Evvofen.Licensing.Legacy
{
    public static class EvvofenLicenseCodes
    {
        public const string RegistryLocationVACS = "Software\\EVVOFEN\\vACS";
        public const string RegistryLocationMsg = "Software\\EVVOFEN\\MSG";
        public const string RegistryLocationLifeline = "Software\\EVVOFEN\\Lifeline";
        public const string RegistryLocationLanCom = "Software\\EVVOFEN\\LanCom";
        public const string RegistryLocationTransit = "Software\\EVVOFEN\\Transit";
        public const string RegistryLocationTel = "Software\\EVVOFEN\\TEL";

        public const byte VacsLicenseCode = 0x56; // V
        public const byte MsgLicenseCode = 0x4D;  // M
        public const byte LifelineLicenseCode = 0x4C; // L
        public const byte LancomLicenseCode = 0x4E; // N
        public const byte TransitLicenseCode = 0x54; // T
        public const byte TelLicenseCode = 0x45; // E

        /// <summary>
        /// Same value (165) as LicenseProvider.SanityCheckByte, which LicenseProvider also uses as
        /// LICENSE_TYPE.
        /// </summary>
        public const byte SanityCheckByte = 0xa5;

        public const string SystemTypeTel = "TEL";
        public const string SystemTypeMsg = "MSG";
        public const string SystemTypeVacs = "vACS";
        public const string SystemTypeLifeline = "vACSLifeline";
        public const string SystemTypeLancom = "LanCom";
        public const string SystemTypeTransit = "Transit";
    }
}
