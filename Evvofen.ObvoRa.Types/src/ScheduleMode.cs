/*
 * Repeat modes for a schedule; 0 to 4 carry Display keys, while MonthlyDayWeek and the members
 * after it carry none.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    public enum ScheduleMode
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Daily")]
        Daily = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Weekly")]
        Weekly = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Monthly")]
        Monthly = 2,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Relative")]
        Relative = 3,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Yearly")]
        Yearly = 4,

        /// <summary>
        /// Listed next to the displayed modes but has no Display attribute, so lookups of its
        /// display name find no attribute.
        /// </summary>
        MonthlyDayWeek = 5,

        // Members the configuration objects use, added after the existing numbers.
        Every = 6,
        WeeklyOnDay = 7,
    }
}
