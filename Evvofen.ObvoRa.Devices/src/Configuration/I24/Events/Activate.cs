/*
 * Declares an event whose reply carries one parameter block, and wraps the base register and
 * deregister calls so callers never pass the event's own ID.
 */
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
	public class Activate : I24Event<I24EventArgs>
	{
		public Activate()
		{
			addReplyParameter( "Response Parameters", 0xAE );
		}

		public Task RegisterForAsync( double responsePeriodSeconds, aesMESSAGE_ID messageID, byte[] parameters )
		{
			// The length byte and the bit set are both built from the same parameters array.
			return RegisterForAsync( EventID.Value, responsePeriodSeconds, 0, messageID, new UBYTE( (byte)parameters.Length ), new evvofenBitSet( parameters ) );
		}

		public Task DeregisterForAsync()
		{
			return DeregisterForAsync( EventID.Value );
		}
	}
}
