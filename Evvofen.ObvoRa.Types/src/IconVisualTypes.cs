/*
 * Kinds of visual icon; only the first two values carry Display keys.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    public enum IconVisualTypes
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "GenericWebpage")]
        GenericWebPage = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "SecurityCamera")]
        SecurityCamera = 1,

        /// <summary>
        /// Has no Display attribute, so display-name lookups find no attribute for it.
        /// </summary>
        Zone_Security_Icon = 2,

        // Members the configuration objects use, added after the existing numbers.
        GenericFund = 3,
        PredefinedWebpage = 4,
        SecureCamera = 5,
        SecurityCameraFeed = 6,
    }
}
