/*
 * Defines the enumerations that the system-supervision services exchange through WCF data
 * contracts: one names kinds of data and one names relay device models. Each member carries
 * EnumMember, so its value is serialized by name.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.SystemSupervision
{
    #region Enums
    /// <summary>
    /// Numbering starts at 1, so the default value 0 has no member, and DataContractSerializer will
    /// not serialize a field left unset.
    /// </summary>
    [DataContract (Namespace="http://zendeza.com/SystemSupervision/")]
    public enum DataTypes
    {    
        [EnumMember] ConfigurationSettings = 1,
        [EnumMember] Relays = 2,
        [EnumMember] Devices = 3,
        [EnumMember] AllDescriptions = 4,
        [EnumMember] PrefixDescriptions = 5,
        [EnumMember] SuffixDescriptions = 6,
        [EnumMember] DeviceSpecificDescriptions = 7,
        [EnumMember] MonitorTestPointDescriptions = 8,
        [EnumMember] DeviceSpecificExceptions = 9
    }

    [DataContract (Namespace="http://zendeza.com/SystemSupervision/")]
    public enum RelayDeviceTypes
    {
        [EnumMember] FiveSixtyFour,
        [EnumMember] Gateway,
        [EnumMember] T9016RY,
        [EnumMember] T9032RY,
        [EnumMember] T9032LVIO,
        [EnumMember] T9064LVIO,
        [EnumMember] T9040NLR,
        [EnumMember] TwelveHundredLIR,
        [EnumMember] LR1522
    }
    #endregion
}
