/*
 * OID strings for CobraNet SNMP variables. Scalar variables end in the instance suffix .0 and can
 * be used as they are. The table columns are written as prefixes instead, so a row index has to be
 * added before use.
 */
namespace Evvofen.ObvoRa.Devices.Helpers
{
    public static class CobranetOids
    {
        public const string OidCobranetStaticIP = "1.3.6.1.4.1.2680.1.1.9.2.1.0";
        public const string OidCobranetCurrentIP = "1.3.6.1.4.1.2680.1.1.9.2.2.0";
        public const string OidCobranetStaticSubnetMask = "1.3.6.1.4.1.2680.1.1.9.2.3.0";
        public const string OidCobranetCurrentSubnetMask = "1.3.6.1.4.1.2680.1.1.9.2.4.0";
        public const string OidCobranetPersist = "1.3.6.1.4.1.2680.1.1.2.7.0";
        public const string OidCobranetPersistAcknowledge = "1.3.6.1.4.1.2680.1.1.2.8.0";
        public const string OidCobranetReset = "1.3.6.1.4.1.2680.1.1.1.8.0";

        /// <summary>
        /// These end in a dot so the caller can add the row index. For example,
        /// OidCobranetTXTableChannel + "1" gives "1.3.6.1.4.1.2680.1.1.7.1.1.2.1".
        /// </summary>
        public const string OidCobranetTXTableSubCount = "1.3.6.1.4.1.2680.1.1.7.1.1.5.";
        public const string OidCobranetTXTableChannel = "1.3.6.1.4.1.2680.1.1.7.1.1.2.";
        public const string OidCobranetTXTableFormat = "1.3.6.1.4.1.2680.1.1.7.2.1.3.";
        public const string OidCobranetTXTableSubmap = "1.3.6.1.4.1.2680.1.1.7.2.1.2.";
        public const string OidCobranetTXTableUnicastMode = "1.3.6.1.4.1.2680.1.1.7.1.1.10.";
        public const string OidCobranetTXTableMaxUnicastMode = "1.3.6.1.4.1.2680.1.1.7.1.1.11.";

        public const string OidCobranetRXTableChannel = "1.3.6.1.4.1.2680.1.1.6.1.1.2.";
        public const string OidCobranetRXTableSubmap = "1.3.6.1.4.1.2680.1.1.6.2.1.2.";



        public const string OidCobranetManufacturerID = "1.3.6.1.4.1.2680.1.1.1.5.0";
        public const string OidCobranetProductID = "1.3.6.1.4.1.2680.1.1.1.6.0";
    }
}
