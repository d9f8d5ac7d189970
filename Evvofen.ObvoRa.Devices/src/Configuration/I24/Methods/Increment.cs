/*
 * Adds an amount to a property and returns the value that the reply carries.
 */
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{

	public class Increment : I24Method
	{
		/// <summary>
		/// This is a shorthand notation for an I24 property.
		/// </summary>
		public async Task<TDataType> ExecuteAsync<TDataType>(I24Property<TDataType> property, TDataType amount)
			where TDataType : I24DataType
		{
			// The send and reply slots depend on TDataType, so both lists are rebuilt on each
			// call. The message is sent with mstat_ALWAYS_ACK, and the single reply slot at index
			// 0 is cast back to TDataType.
			SendTypeList.Clear();
			ReplyTypeList.Clear();

			addSendParameter("Property ID", aesPROPERTY_ID.TypeID, true);
			addSendParameter("Amount", I24DataType.GetTypeID<TDataType>());

			addReplyParameter("Value", I24DataType.GetTypeID<TDataType>());

			var response = await ExecuteAsync([property.PropertyID, amount], i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK).ConfigureAwait(false);

			return (TDataType)response.Parameters[0];
		}
	}
}
