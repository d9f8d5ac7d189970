/*
 * Lists log severity levels in declared order, Verbose first and Critical last.
 */
namespace Evvofen.Discover.ViewModels.Logs
{
	public enum LogSeverity
	{
		Verbose,
		Info,
		Debug,
		Warning,
		Error,
		Critical
	}
}
