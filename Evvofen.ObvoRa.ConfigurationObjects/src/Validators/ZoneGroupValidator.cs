/*
 * Checks a zone group and returns the first failure. The group must be non-empty, and each remote
 * entry needs a system, an ID of at least 1 and its own remote system. Within the parent system,
 * the group's ID must be unique.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    using Evvofen.ObvoRa.ConfigurationObjects.Resources;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    public class ZoneGroupValidator
    {
        public static ValidationResult ValidateZoneGroup(ZoneGroup z)
        {
            // A group with no local zones still passes if it has at least one remote zone group.
            if (z.ZoneCount == 0 && z.RemoteZoneGroups.Count == 0)
            {
                return new ValidationResult(ApplicationStrings.errEmptyZoneList);
            }

            foreach (var zg in z.RemoteZoneGroups)
            {
                if (zg.RemoteSystem == null)
                    return new ValidationResult(ApplicationStrings.errNoRemoteSystem);

                if (zg.RemoteZoneGroupID < 1)
                    return new ValidationResult(ApplicationStrings.errRemoteZGID);

                // Each entry is compared with every other by RemoteSystemID, so two entries for
                // the same system fail. This runs per entry, after that entry's null and ID
                // checks.
                if (z.RemoteZoneGroups.Where(zg2 => zg != zg2).Any(zg2 => zg.RemoteSystemID == zg2.RemoteSystemID))
                {
                    return new ValidationResult("There may only be one remote zone group per remote system present in a local zone group.");
                }
            }

            var sys = z.ParentSystem;
            // With no parent system the ID uniqueness check is skipped.
            if (sys != null)
            {
                if (sys.ZoneGroups.Where(zg => z != zg).Any(zg => z.ID == zg.ID))
                {
                    return new ValidationResult(ApplicationStrings.errZoneGroupUnique);
                }
            }

            return ValidationResult.Success;
        }
    }
}
