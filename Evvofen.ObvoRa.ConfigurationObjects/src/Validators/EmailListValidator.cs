/*
 * Requires an email list to have a description that is not blank and at least one address; the
 * description is checked first, so only that error shows when both are missing.
 */
using System.ComponentModel.DataAnnotations;

using Evvofen.ObvoRa.ConfigurationObjects.Resources;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class EmailListValidator
    {
        public static ValidationResult ValidateEmailList(EmailList list)
        {
            if (string.IsNullOrWhiteSpace(list.Description))
                return new ValidationResult(ApplicationStrings.errNoDescription);
            else if (list.EmailAddresses.Count == 0)
                return new ValidationResult(ApplicationStrings.errNoEmailAddress);

            return ValidationResult.Success;
        }
    }
}
