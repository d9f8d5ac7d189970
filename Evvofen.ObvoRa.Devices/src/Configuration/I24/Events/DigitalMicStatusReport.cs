using Evvofen.Garrinor.I24.Types;
// ReSharper disable InconsistentNaming

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
	/// <summary>
	/// Reply layout for a digital microphone station status report; parameters decode in the order
	/// they are added.
	/// </summary>
	public class DigitalMicStatusReport : I24Event<I24EventArgs>
	{
		public DigitalMicStatusReport()
		{
			addReplyParameter( "Mic Station Group", 1 ); // ·8-bit value in the range [1-255]
			addReplyParameter( "Mic Station Number", 2 ); // ·16-bit value in the range [0 - 65,535]
			addReplyParameter( "Device Type", 2 ); // ·16-bit value
			addReplyParameter( "Device Status", 2 ); // ·16-bit value in the range [0-65,535]
			// A zero handle means no associated manager is available.
			addReplyParameter( "Query Manager Obj Hall", 0x45 ); // ·The object handle that maps to the associated manager. If the associated manager is not available this parameter has a zero value.
			addReplyParameter( "Name Length", 1 ); // ·8-bit value in the range [0... 24], calculated from the first character of the name until the end of the string /  the maximum name length is 24 characters
			// The name follows its length field and carries a null terminator.
			addReplyParameter( "Name", 14 ); // ·“Length + 1” number of characters, including a null-character terminator / ·If Name Length is equal to zero this parameter equals the null-character
		}
	}

}
