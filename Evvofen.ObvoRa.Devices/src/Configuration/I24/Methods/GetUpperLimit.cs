/*
 * Reads a property's upper limit, with the reply decoded as the property ID followed by a value
 * slot.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{

	public class GetUpperLimit : I24Method<GetUpperLimitResponse>
	{
		/// <summary>
		/// Rebuilds the type lists so the value slot decodes as TDataType and sends with tstat_ACK
		/// and a default message status. It returns slot 1 cast to TDataType without going through
		/// InterpretResponse.
		/// </summary>
		public async Task<TDataType> ExecuteAsync<TDataType>(II24Property<TDataType> property)
			where TDataType : I24DataType
		{
			SendTypeList.Clear();
			ReplyTypeList.Clear();

            addSendParameter("Property ID", aesPROPERTY_ID.TypeID);

            addReplyParameter("Property ID", aesPROPERTY_ID.TypeID, true);
            addReplyParameter("Value", I24DataType.GetTypeID<TDataType>());

            var response = await this.ExecuteAsync(
                new Collection<I24DataType> { property.PropertyID },
                i24TransportStatus.tstat_ACK,
                default(i24MessageStatus)).ConfigureAwait(false);

            return (TDataType)response.Parameters[1];
		}

		/// <summary>
		/// Uses whatever type lists are already set on the instance; in this class only the generic
		/// overload sets them.
		/// </summary>
		public Task<GetUpperLimitResponse> ExecuteAsync(aesPROPERTY_ID propertyID) => base.ExecuteAsync([propertyID]);

		protected override GetUpperLimitResponse InterpretResponse(i24Message response)
		{
			return new GetUpperLimitResponse(
				(aesPROPERTY_ID)response.Parameters[0],
				response.Parameters[1]);
		}
	}
}
