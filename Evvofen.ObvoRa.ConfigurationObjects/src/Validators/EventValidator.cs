/*
 * Accepts an event only if its description is non-blank and it has at least one action whose type
 * is not None, checking in that order so the first failure names the field, Description or
 * Actions, to flag.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;

using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class EventValidator
    {
        public static ValidationResult ValidateEvent(Event e)
        {
            // A description of whitespace only counts as missing.
            if (e.Description == null || e.Description.Trim() == "")
                return new ValidationResult(ApplicationStrings.errNoDescription, new string[] { "Description" });

            else if (e.Actions == null || !e.Actions.Any())
                return new ValidationResult(ApplicationStrings.errNoAction, new string[] { "Actions" });

            else if (e.Actions.All(a => a.Type == ActionTypes.None))
                return new ValidationResult(ApplicationStrings.errNoAction, new string[] { "Actions" });

            // An event with two None actions fails the check above, while one typed action among
            // Nones is enough to reach success.
            return ValidationResult.Success;
        }
    }
}
