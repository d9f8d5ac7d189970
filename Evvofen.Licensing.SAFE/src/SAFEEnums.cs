/*
 * Defines the trigger-code numbers that manual activation turns into actions, and a bit-flag
 * license state whose Display names give user-facing text for each state. ActiveTrial and
 * ExpiredTrial combine the single-bit values.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.Licensing.SAFE
{
    internal enum SafeTriggerCodes
    {
        SetNumberOfClients = 1,
        SetExpirationDate = 2,
    }

    [Flags]
    public enum SafeLicenseFlags
    {
        /// <summary>
        /// Unknown is zero, so HasFlag(Unknown) is true for every value of this enum.
        /// </summary>
        [Display(Name = "Unable to get license info")]
        Unknown = 0,
        [Display(Name = "License has not been activated by the user")]
        Unactivated = 1 << 0,
        [Display(Name = "Trial License")]
        Trial = 1 << 1,
        [Display(Name = "Active")]
        Activated = 1 << 2,
        [Display(Name = "The maintenance period has expired")]
        Expired = 1 << 3, //If there is a maintenance period
        [Display(Name = "License file is not for this hardware. A reactivation is needed if the hardware was changed.")]
        Invalid = 1 << 4,
        [Display(Name = "Active Trial License")]
        ActiveTrial = Trial | Activated,
        [Display(Name = "The trial period has expired")]
        ExpiredTrial = Expired | Trial
    }
}
