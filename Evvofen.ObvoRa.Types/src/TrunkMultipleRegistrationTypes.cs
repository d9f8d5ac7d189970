/*
 * Lists three trunk multiple registration types with Display names on ApplicationStrings; True is
 * 0, so an unset field reads True.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    public enum TrunkMultipleRegistrationTypes
    {
        [Display(Name = "True", ResourceType = typeof(ApplicationStrings))]
        True = 0,
        [Display(Name = "False", ResourceType = typeof(ApplicationStrings))]
        False = 1,
        [Display(Name = "Contact", ResourceType = typeof(ApplicationStrings))]
        Contact = 2,
    }
}
