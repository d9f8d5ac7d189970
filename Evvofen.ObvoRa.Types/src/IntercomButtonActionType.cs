/*
 * Gives each intercom button action a fixed integer value. Members 0 to 5 carry Display attributes
 * naming resource keys in ApplicationStrings, while members 6 and upward have no attribute.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// None is 0, so a default button does nothing.
    /// </summary>
    public enum IntercomButtonActionType
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "None")]
        None = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "NormalRequest")]
        NormalRequest = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "EmergencyRequest")]
        EmergencyRequest = 2,
        [Display(ResourceType = typeof(ApplicationStrings), Name = "DialNumber")]
        DialNumber = 3,
        [Display(ResourceType = typeof(ApplicationStrings), Name = "StartEvent")]
        StartEvent = 4,
        [Display(ResourceType = typeof(ApplicationStrings), Name = "ActivateDeactivateGlobalAction")]
        ActivateDeactivateGlobalAction = 5,

        IntercomAnnouncement = 6,

        IntercomMsgRequest = 7,

        // Members the configuration objects use, added after the existing numbers.
        CallPagePage = 8,
        /// <summary>
        /// GlobalAction (9) is a separate value from ActivateDeactivateGlobalAction (5), so a
        /// switch case on one does not match the other.
        /// </summary>
        GlobalAction = 9,
    }
}
