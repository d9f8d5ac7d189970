/*
 * Requires an alert image to have a non-blank file name and then a category, and reports only the
 * first of these that is missing.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class AlertImageValidator
    {
        public static ValidationResult ValidateImage(AlertImage i)
        {
            if (string.IsNullOrWhiteSpace(i.FileName))
                return new ValidationResult("Must provide a path");
            else if (i.Category == null)
                return new ValidationResult("Must provide a category");

            return ValidationResult.Success;
        }
    }
}
