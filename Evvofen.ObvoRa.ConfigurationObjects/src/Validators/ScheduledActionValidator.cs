/*
 * Validates a ScheduledAction's start, stop and interval fields, then the fields its Mode
 * requires, returning the first failure. Each failure lists the affected property names so the
 * error can be attached to those fields.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class ScheduledActionValidator
    {
        public static ValidationResult ValidateScheduledAction(ScheduledAction sA)
        {
            // Together, this check and the next reject every case where StartTime is null, whether
            // or not StartDate is set.
            if (sA.StartTime == null && sA.StartDate == null)
            {
                return new ValidationResult(Resources.ApplicationStrings.errNoStartTime, new[] { "StartTime" });
            }
			
            if (sA.StartDate != null && sA.StartTime == null)
            {
                return new ValidationResult(Resources.ApplicationStrings.errNoStartTime, new[] { "StartTime" });
            }

            // Setting StopTime or StopDate without Interval fails; in the other direction,
            // Interval below requires StopTime but not StopDate.
            if (sA.StopTime != null && sA.Interval == null)
            {
                return new ValidationResult(Resources.ApplicationStrings.errNoInterval, new[] { "Interval" });
            }

            if (sA.StopDate != null && sA.Interval == null)
            {
                return new ValidationResult(Resources.ApplicationStrings.errNoInterval, new[] { "Interval" });
            }

            if (sA.Interval != null)
            {
                if (sA.StopTime == null)
                {
                    return new ValidationResult(Resources.ApplicationStrings.errNoStopTime, new[] { "StopTime" });
                }
                else if (sA.Interval <= 0)
                {
                    return new ValidationResult("Interval must be positive", new[] { "Interval" });
                }
            }

            // Only StopTime and StartTime are ordered here; dates are not compared.
            if (sA.StopTime < sA.StartTime)
            {
                return new ValidationResult(Resources.ApplicationStrings.ttStopTimeBeforeStartTime, new[] { "StopTime", "StartTime" });
            }
                
            switch (sA.Mode)
            {
                case Types.ScheduleMode.Monthly:                    
                        // Day of month must be set and lie in 1 to 31; the month's own length is
                        // not considered, so 31 is accepted.
                        if (sA.MonthlyDayNumber == null)
                        {
                            return new ValidationResult(Resources.ApplicationStrings.errNoDayOfMonth, new[] { "MonthlyDayNumber" });
                        }
                        else if (sA.MonthlyDayNumber < 1)
                        {
                            return new ValidationResult("Bad Day of Month", new[] { "MonthlyDayNumber" });
                        }
                        else if (sA.MonthlyDayNumber > 31)
                        {
                            return new ValidationResult("Bad Day of Month", new[] { "MonthlyDayNumber" });
                        }
                    break;
                    
                case Types.ScheduleMode.Weekly:
                        // Weekly mode needs at least one weekday flag set; all seven names are
                        // returned so every day field shows the error.
                        if (sA.Sunday == false && sA.Monday == false && sA.Tuesday == false && sA.Wednesday == false && sA.Thursday == false && sA.Friday == false && sA.Saturday == false)
                        {
                            return new ValidationResult(Resources.ApplicationStrings.errNoDayOfWeek, new[] { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" });
                        }
                    break;
                    
                case Types.ScheduleMode.WeeklyOnDay:
                        if (sA.Sunday == false && sA.Monday == false && sA.Tuesday == false && sA.Wednesday == false && sA.Thursday == false && sA.Friday == false && sA.Saturday == false)
                        {
                            return new ValidationResult(Resources.ApplicationStrings.errNoDayOfWeek, new[] { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" });
                        }
                        // WeeklyOnDay also needs a week number from 1 to 5, checked only after at
                        // least one day is selected.
                        if (sA.MonthlyWeek == null)
                        {
                            return new ValidationResult(Resources.ApplicationStrings.errNoWeek, new[] { "MonthlyWeek" });
                        }
                        else if (sA.MonthlyWeek < 1)
                        {
                            return new ValidationResult("Bad Week Number", new[] { "MonthlyWeek" });
                        }
                        else if (sA.MonthlyWeek > 5)
                        {
                            return new ValidationResult("Bad Week Number", new[] { "MonthlyWeek" });
                        }
                    break; 
                    
                case Types.ScheduleMode.Every:
						// Every adds no checks, and a mode not listed also falls through to
						// Success.
						break;
            }

            return ValidationResult.Success;
        }
    }
}
