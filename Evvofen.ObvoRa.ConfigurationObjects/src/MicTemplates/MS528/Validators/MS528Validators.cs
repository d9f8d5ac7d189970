using System.ComponentModel.DataAnnotations;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.MicTemplates.MS528;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Validators
{
    /// <summary>
    /// A button with text must do something: run an action, send an entry code, open a scroll
    /// box or log out. An attached scroll box must itself be valid.
    /// </summary>
    public class MicButtonValidator
    {
        public static ValidationResult ValidateButton(Mic528Button button)
        {
            bool hasText = !string.IsNullOrWhiteSpace(button.Caption1) || !string.IsNullOrWhiteSpace(button.Caption2);
            if (hasText && !button.ButtonActionID.HasValue && !button.EntryCode.HasValue && button.ScrollBox == null && !button.IsLogout)
                return new ValidationResult("Must provide an action, an entry code, a scroll box or logout.");
            var scrollBox = button.ScrollBox as Mic528ScrollBox;
            return scrollBox != null ? MicScrollBoxValidator.ValidateMicScrollBox(scrollBox) : ValidationResult.Success;
        }
    }

    /// <summary>
    /// A scroll box needs a title and at least one item, and every item must be valid.
    /// </summary>
    public class MicScrollBoxValidator
    {
        public static ValidationResult ValidateMicScrollBox(Mic528ScrollBox scrollBox)
        {
            if (string.IsNullOrWhiteSpace(scrollBox.Title)) return new ValidationResult("Must provide a title.");
            if (scrollBox.ScrollItems == null || !scrollBox.ScrollItems.Any()) return new ValidationResult("Must provide at least one scroll item.");
            foreach (var item in scrollBox.ScrollItems.OfType<Mic528ScrollItem>())
            {
                var result = MicScrollItemValidator.ValidateMicScrollItem(item);
                if (result != ValidationResult.Success) return result;
            }
            return ValidationResult.Success;
        }
    }

    /// <summary>
    /// A template needs a description, and every button must be valid.
    /// </summary>
    public class TemplateValidator
    {
        public static ValidationResult ValidateTemplate(Mic528Template template)
        {
            if (string.IsNullOrWhiteSpace(template.Description)) return new ValidationResult("Must provide a description.");
            foreach (var button in template.ButtonList.OfType<Mic528Button>())
            {
                var result = MicButtonValidator.ValidateButton(button);
                if (result != ValidationResult.Success) return result;
            }
            return ValidationResult.Success;
        }
    }
}
