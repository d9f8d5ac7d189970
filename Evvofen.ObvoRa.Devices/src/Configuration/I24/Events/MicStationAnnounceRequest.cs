/*
 * Declares the reply layout of a mic station announce request: station group and number, query and
 * entry codes, switch state and a field count, followed by the prompt, type, size and data
 * entries.
 */
using Evvofen.Garrinor.I24.Types;
// ReSharper disable InconsistentNaming

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
	public class MicStationAnnounceRequest : I24Event<I24EventArgs>
	{
		public MicStationAnnounceRequest()
		{
			addReplyParameter( "Mic Station Group", 1 );
			addReplyParameter( "Mic Station Number", 2 );
			addReplyParameter( "Query Code", 2 );
			addReplyParameter( "Entry Code", 2 );
			addReplyParameter( "Mic Annc Switch State", 13 );
			addReplyParameter( "Number of Data Fields", 1 );
			addReplyParameter( "Prompt ID", 1, false, false, 5 );
			addReplyParameter( "Data Type", 1, false, false, 5 );
			addReplyParameter( "Data Size (bytes)", 1, false, false, 5 );
			addReplyParameter( "Data 1", 2, false, false, 5 );
		}
	}
}
