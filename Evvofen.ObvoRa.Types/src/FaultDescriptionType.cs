/*
 * Kinds of fault description, numbered 0 to 13. Values 0 to 4 carry Display keys that differ from
 * their member names, such as DevTypeSpecific shown under DeviceTypeSpecific and Exception shown
 * under FaultException.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    public enum FaultDescriptionType
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Generic")]
        Generic = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Specific")]
        Specific = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "DeviceTypeSpecific")]
        DevTypeSpecific = 2,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "DeviceSpecific")]
        DevSpecific = 3,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "FaultException")]
        Exception = 4,

        // Members the configuration objects use, added after the existing numbers.
        DEVICE_SPECIFIC = 5,
        /// <summary>
        /// The upper-case members 5 to 9 repeat the names of 0 to 4 in another spelling but hold
        /// distinct numbers, so converting between the two sets needs an explicit mapping.
        /// </summary>
        DEVICE_TYPE_SPECIFIC = 6,
        EXCEPTION = 7,
        GENERIC = 8,
        SPECIFIC = 9,
        Device = 10,
        Protocol = 11,
        Special = 12,
        SpecificDevice = 13,
    }
}
