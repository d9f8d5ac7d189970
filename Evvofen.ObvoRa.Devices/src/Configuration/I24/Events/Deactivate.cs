/*
 * Same shape as the activate event: one reply parameter block, with register and deregister
 * wrappers that pass this event's own ID to the base calls.
 */
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
	public class Deactivate : I24Event<I24EventArgs>
	{
		public Deactivate()
		{
			addReplyParameter( "Response Parameters", 0xAE );
		}

		public Task RegisterForAsync( double responsePeriodSeconds, aesMESSAGE_ID messageID, byte[] parameters )
		{
			// The length byte sent equals the length of the parameters array.
			return RegisterForAsync( EventID.Value, responsePeriodSeconds, 0,
				messageID,
				new UBYTE( (byte)parameters.Length ),
				new evvofenBitSet( parameters ) );
		}

		public Task DeregisterForAsync()
		{
			return DeregisterForAsync( EventID.Value );
		}

	}
}
