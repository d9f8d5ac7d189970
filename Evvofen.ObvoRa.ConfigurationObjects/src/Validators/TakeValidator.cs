/*
 * Rejects a VACSTake whose ID is shared by another take in ParentSystem.Takes, compared by
 * reference so t itself is ignored, then requires a non-empty Description; only the first failure
 * is returned.
 */
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class TakeValidator
    {
        public static ValidationResult ValidateTake(VACSTake t)
        {
            if (t.ParentSystem.Takes.Any(otherTake => t.ID == otherTake.ID && t != otherTake))
            {
                return new ValidationResult("Duplicate Take ID.  Please provide a unique Take ID", new[] { "ID" });
            }
            else if (string.IsNullOrEmpty(t.Description))
                return new ValidationResult("Must provide a Description", new[] { "Description" });
            
            return ValidationResult.Success;
        }
    }
}
