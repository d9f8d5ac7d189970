/*
 * Requests a device's property list, optionally starting at an offset. The reply is a count
 * followed by one type, ID and value slot per property, and InterpretResponse reads those slots
 * three at a time into records.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{

	public class GetPropertyList : I24Method<List<GetPropertyListRecord>>
	{
		public GetPropertyList()
		{
			addSendParameter("Offset", UWORD.TypeID, false, true);

			addReplyParameter("Number of properties in list", UWORD.TypeID);
			addReplyParameter("Property Type", evvofenDATA_TYPE.TypeID, false, false, 0);
			addReplyParameter("Property ID", aesPROPERTY_ID.TypeID, false, false, 0);
			addReplyParameter("Value", evvofenUNKNOWN.TypeID, false, false, 0, false, false, 1);
		}

		public Task<List<GetPropertyListRecord>> ExecuteAsync()
		{
			return ExecuteAsync([]);
		}

		public Task<List<GetPropertyListRecord>> ExecuteAsync(ushort offset)
		{
			return ExecuteAsync([(UWORD)offset]);
		}

		protected override List<GetPropertyListRecord> InterpretResponse(i24Message response)
		{
			var numberOfProperties = ((UWORD)response.Parameters[0]).Value;

			var result = new List<GetPropertyListRecord>();
			// Record i reads indexes i*3+1 to i*3+3: with a count of 2 the reply holds 7
			// parameters, and the second record uses 4, 5 and 6. The record constructor takes the
			// ID before the type, the reverse of wire order. A count of 0 gives an empty list.
			for (int i = 0; i < numberOfProperties; i++)
				result.Add(new GetPropertyListRecord(
					(aesPROPERTY_ID)response.Parameters[i * 3 + 2],
					(evvofenDATA_TYPE)response.Parameters[i * 3 + 1],
					response.Parameters[i * 3 + 3]
				));
			return result;
		}
	}
}
