/*
 * Names of services on the host, held as compile-time constants, so each use site embeds the text
 * and changing a value means rebuilding the code that uses it.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// These attributes only silence naming warnings in a code-analysis tool and have no effect at
    /// run time.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming",
        Justification = "EVVOFEN services on Xtreme start with 'EVVOFEN '."),
    SuppressMessage("ReSharper", "IdentifierTypo", Justification = "Interop with other systems.")]
    public static class ServiceNames
    {
        public const string VACS = "EVVOFEN vACS";

        public const string Msg = "EVVOFEN MSG";

        public const string Updater = "svcObvoraUpdater";

        public const string SNMP = "SnmpAgentService";

        public const string SystemSupervision = "SystemSupervisionService";

        public const string Regurgitator = "IEDvACSRegurgitator";

        public const string Iednet = "svcEVVOFENNet";

        public const string LIR = "1200LirService";

        public const string Disco = "svcvACSDiscovery";

        /// <summary>
        /// Holds the same text as DeviceConfig, so both constants name one service.
        /// </summary>
        public const string Config = "EVVOFEN Device Config Service";

        public const string TelService = "TelephoneService";

        public const string DeviceControlService = "EVVOFEN Device Control Service";

        public const string DataService = "EVVOFEN Obvora Data Service";

        public const string SipServer = "EVVOFEN SIP Server";

        public const string IntercomService = "Intercom Service";

        public const string Freeswitch = "FreeSWITCH";

        public const string DeviceConfig = "EVVOFEN Device Config Service";

        public const string Dante = "Dante Service";
    }
}
