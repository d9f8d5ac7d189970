/*
 * Declares a two-field reply: a 32-bit serial number followed by an 8-bit hop count.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
	public class RespondToDevAddressResolutionProcedure : I24Event<I24EventArgs>
	{
		public RespondToDevAddressResolutionProcedure()
		{
			addReplyParameter( "EVVOFEN Serial Number", 4 ); // ·32-bit value
			addReplyParameter( "Hop Count", 1 );          // ·8-bit value
		}
	}
}
