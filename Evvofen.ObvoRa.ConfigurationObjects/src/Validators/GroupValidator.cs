/*
 * Validates a UserGroup's name, abbreviation and ID uniqueness within its parent system, returning
 * the first failure or Success.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class GroupValidator
    {
        public static ValidationResult ValidateGroup(UserGroup g)
        {
            if (g.Name == string.Empty || g.Name == null)
            {
                return new ValidationResult(Resources.ApplicationStrings.errNoName);
            }

            if (g.Abbreviation == null)
            {
                return new ValidationResult(Resources.ApplicationStrings.errNoAbbreviation);
            }
            else if (g.Abbreviation.Length < 2)
            {
                return new ValidationResult(Resources.ApplicationStrings.errShortAbbreviation);
            }
            else if (g.ParentSystem.GroupList.Count(x => x.ID == g.ID) > 1)
            {
                return new ValidationResult(Resources.ApplicationStrings.errDuplicateGroupId);
            }

            return ValidationResult.Success;
        }
    }
}
