/*
 * Checks a FaultDescription for the fields its Type requires and returns the first missing one as
 * a ValidationResult, or Success. Before checking, it also clears the fields that the selected
 * type does not use, so calling it changes the object being validated. Description is checked
 * first for every type. The switch then decides which of FaultDevice, DeviceFaultType, FaultType
 * and FaultNumber must be present.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class FaultDescriptionValidator
    {
        public static ValidationResult ValidateFaultDescription(FaultDescription fault)
        {
            if (string.IsNullOrEmpty(fault.Description))
            {
                return new ValidationResult(Resources.ApplicationStrings.errNoDescription);
            }

            // In each branch the unused fields are nulled before any check runs, so a branch that
            // returns an error has already cleared them; an empty Description returns before any
            // clearing.
            switch (fault.Type)
            {
                case Types.FaultDescriptionType.Protocol:
                    // Protocol faults keep neither device field, and only FaultType and
                    // FaultNumber are required.
                    fault.FaultDevice = null;
                    fault.DeviceFaultType = null;
                    if (!fault.FaultType.HasValue) { return new ValidationResult(Resources.ApplicationStrings.errNoFaultType); }
                    if (!fault.FaultNumber.HasValue) { return new ValidationResult(Resources.ApplicationStrings.errNoFaultNumber); }
                    break;
                case Types.FaultDescriptionType.Device:
                    // Device faults keep DeviceFaultType and drop FaultDevice; the three required
                    // fields are checked in the order shown, so a fault missing all three reports
                    // errNoDeviceType.
                    fault.FaultDevice = null;
                    if (!fault.DeviceFaultType.HasValue) { return new ValidationResult(Resources.ApplicationStrings.errNoDeviceType); }
                    if (!fault.FaultType.HasValue) { return new ValidationResult(Resources.ApplicationStrings.errNoFaultType); }
                    if (!fault.FaultNumber.HasValue) { return new ValidationResult(Resources.ApplicationStrings.errNoFaultNumber); }
                    break;
                // SpecificDevice and Special apply the same rule: FaultDevice is required and
                // DeviceFaultType is cleared.
                case Types.FaultDescriptionType.SpecificDevice:
                    fault.DeviceFaultType = null;
                    if (fault.FaultDevice == null) { return new ValidationResult(Resources.ApplicationStrings.errNoFaultDevice); }
                    if (!fault.FaultType.HasValue) { return new ValidationResult(Resources.ApplicationStrings.errNoFaultType); }
                    if (!fault.FaultNumber.HasValue) { return new ValidationResult(Resources.ApplicationStrings.errNoFaultNumber); }
                    break;
                case Types.FaultDescriptionType.Special:
                    fault.DeviceFaultType = null;
                    if (fault.FaultDevice == null) { return new ValidationResult(Resources.ApplicationStrings.errNoFaultDevice); }
                    if (!fault.FaultType.HasValue) { return new ValidationResult(Resources.ApplicationStrings.errNoFaultType); }
                    if (!fault.FaultNumber.HasValue) { return new ValidationResult(Resources.ApplicationStrings.errNoFaultNumber); }
                    break;
                default:
                    // Any other type needs only FaultType; the other three optional fields are
                    // cleared, including FaultNumber, which no named case clears.
                    fault.DeviceFaultType = null;
                    fault.FaultDevice = null;
                    fault.FaultNumber = null;
                    if (!fault.FaultType.HasValue) { return new ValidationResult(Resources.ApplicationStrings.errNoFaultType); }
                    break;
            }

            return ValidationResult.Success;
        }
    }
}
