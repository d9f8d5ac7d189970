/*
 * Reads a page of a device's transport registration table for one registration type, with an
 * optional item offset. The reply is an entry count followed by five slots per entry, which
 * InterpretResponse groups into records in wire order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{

	public class GetTransportRegistrationTable : I24Method<List<TransportRegistrationTableRecord>>
	{
		public GetTransportRegistrationTable()
		{
			addSendParameter("Registration Type", UWORD.TypeID);
			addSendParameter("Item Offset", UWORD.TypeID, false, true);

			addReplyParameter("Number of entries", UWORD.TypeID);
			addReplyParameter("Device Handle", aesDEV_HANDLE.TypeID, false, false, 0);
			addReplyParameter("Transport Channel", UBYTE.TypeID, false, false, 0);
			addReplyParameter("Transport Port ID", UBYTE.TypeID, false, false, 0);
			addReplyParameter("Transport Address", UDWORD.TypeID, false, false, 0);
			addReplyParameter("Registration Type/Time", UDWORD.TypeID, false, false, 0);

		}

		protected override List<TransportRegistrationTableRecord> InterpretResponse(i24Message response)
		{
			var numberOfEntries = (UWORD)response.Parameters[0];

			var result = new List<TransportRegistrationTableRecord>();

			// Entry i reads indexes i*5+1 to i*5+5: with 2 entries the reply holds 11 parameters,
			// and the second entry uses 6 to 10. A count of 0 yields an empty list. The loop bound
			// comes from the count slot, not from how many slots the reply holds.
			for (int i = 0; i < numberOfEntries.Value; i++)
				result.Add(new TransportRegistrationTableRecord(
					(aesDEV_HANDLE)response.Parameters[i * 5 + 1],
					(UBYTE)response.Parameters[i * 5 + 2],
					(UBYTE)response.Parameters[i * 5 + 3],
					(UDWORD)response.Parameters[i * 5 + 4],
					(UDWORD)response.Parameters[i * 5 + 5]
				));
			return result;
		}

		public Task<List<TransportRegistrationTableRecord>> ExecuteAsync(ushort registrationType)
		{
			return ExecuteAsync([(UWORD)registrationType]);
		}

		public Task<List<TransportRegistrationTableRecord>> ExecuteAsync(ushort registrationType, ushort itemOffset)
		{
			return ExecuteAsync([(UWORD)registrationType, (UWORD)itemOffset]);
		}
	}
}
