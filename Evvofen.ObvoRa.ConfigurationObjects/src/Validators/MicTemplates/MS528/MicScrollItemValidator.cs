/*
 * Rejects a scroll item that has neither an entry code nor an action ID, then one whose text is
 * null or empty, and otherwise returns Success.
 */
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators.MicTemplates.MS528
{
    public class MicScrollItemValidator
    {
        public static ValidationResult ValidateMicScrollItem(Mic528ScrollItem si)
        {
            if (!si.EntryCode.HasValue && !si.ItemActionID.HasValue) return new ValidationResult("Must provide either an entry code or an action.");
            // Only null or empty text fails here, so whitespace-only text such as " " passes.
            if (si.Text == "" || si.Text == null) return new ValidationResult("Must provide text.");
            return ValidationResult.Success;
        }
    }
}
