/*
 * Declares the reply layout of a notify report: mic station group, station number and notify event
 * ID.
 */
using Evvofen.Garrinor.I24.Types;
// ReSharper disable InconsistentNaming

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
	public class ReportNotify : I24Event<I24EventArgs>
	{
		public ReportNotify()
		{
			addReplyParameter( "Mic Station Group", 1 );
			addReplyParameter( "Mic Station Number", 2 );
			addReplyParameter( "Notify Event ID", 2 );
		}
	}
}
