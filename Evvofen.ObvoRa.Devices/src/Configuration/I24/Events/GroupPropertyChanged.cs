/*
 * Declares a reply made of a property count followed by object handle, property ID and value
 * entries, and registers for it with a caller-chosen response ID and selection criteria.
 */
using Evvofen.Garrinor.I24.Types;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
	public class GroupPropertyChanged : I24Event<I24EventArgs>
	{

		public GroupPropertyChanged()
		{
			addReplyParameter( "Number of Properties", 2 );
			addReplyParameter( "Object Handle", 0x45, false, false, 0 );
			addReplyParameter( "Prop ID", 0x4e, true, false, 0 );
			addReplyParameter( "Value", 0, false, false, 0 );
		}

		public Task RegisterForAsync( ushort responseID, double responsePeriodSeconds, UWORD selectionCriteria, aesMESSAGE_ID messageID, evvofenBitSet responseParameters )
		{
			// The length byte is read from the bit set's own Data array, so it always matches the
			// bits that are sent.
			return RegisterForAsync( responseID, responsePeriodSeconds, 0, selectionCriteria, messageID, new UBYTE( (byte)responseParameters.Data.Length ), responseParameters );
		}

	}
}
