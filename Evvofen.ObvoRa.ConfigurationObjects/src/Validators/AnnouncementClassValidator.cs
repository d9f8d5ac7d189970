/*
 * Requires an announcement class's ID to be unique among its parent system's classes, and its
 * priority to be set and above zero; a priority of 0 fails.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class AnnouncementClassValidator
    {
        public static ValidationResult ValidateAnnouncementClass(AnnouncementClass cls)
        {
            foreach (var c in cls.ParentSystem.AnnouncementClasses)
            {
                // The class is skipped by reference so that it is not matched against its own ID.
                if (c == cls) continue;
                if (c.ID == cls.ID)
                    return new ValidationResult("Each announcement class must have a unique ID");
            }

            if (cls.Priority == null || cls.Priority <= 0)
                return new ValidationResult("Must provide a priority");

            return ValidationResult.Success;
        }
    }
}
