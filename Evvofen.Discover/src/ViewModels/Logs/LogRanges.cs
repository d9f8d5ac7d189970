/*
 * Lists the time spans a log view can be limited to, from the whole log down to a custom range.
 * Each Display Name is a key looked up in ApplicationStrings to get the localized label.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.Discover.ViewModels.Logs
{
	public enum LogRanges
	{
		[Display(Name = "FullLog", ResourceType = typeof(Resources.ApplicationStrings))]
		FullLog,

		[Display(Name = "TodayOnly", ResourceType = typeof(Resources.ApplicationStrings))]
		TodayOnly,

		[Display(Name = "SinceYesterday", ResourceType = typeof(Resources.ApplicationStrings))]
		SinceYesterday,

		[Display(Name = "PreviousWeek", ResourceType = typeof(Resources.ApplicationStrings))]
		PreviousWeek,

		[Display(Name = "PreviousMonth", ResourceType = typeof(Resources.ApplicationStrings))]
		PreviousMonth,

		[Display(Name = "Custom", ResourceType = typeof(Resources.ApplicationStrings))]
		Custom
	}
}
