/*
 * Builds and decodes a request that reads one property value. Each ExecuteAsync overload rebuilds
 * the instance's send and reply type lists so that the reply's value slot is decoded as the
 * requested data type, and then sends the property ID. The overloads differ only in where that
 * type comes from: a generic argument, a Type object or the property itself. InterpretResponse
 * pairs the echoed property ID with the decoded value.
 */
using System;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{

	public class GetProperty : I24Method<GetPropertyResponse>
	{
		public Task<GetPropertyResponse> ExecuteAsync<TDataType>(aesPROPERTY_ID propertyID)
			where TDataType : I24DataType
		{
			// The type lists live on the instance and persist between calls, so they are cleared
			// first. Without this, a second call would append another set of slots after the first
			// call's slots.
			SendTypeList.Clear();
			ReplyTypeList.Clear();

			addSendParameter("Property ID", aesPROPERTY_ID.TypeID);

            addReplyParameter("Property ID", aesPROPERTY_ID.TypeID, true);
			addReplyParameter("Value", I24DataType.GetTypeID(typeof(TDataType)));

			return ExecuteAsync([propertyID]);
		}

		public Task<GetPropertyResponse> ExecuteAsync(aesPROPERTY_ID propertyId, Type propertyType)
		{
            SendTypeList.Clear();
            ReplyTypeList.Clear();

            addSendParameter("Property ID", aesPROPERTY_ID.TypeID);

            addReplyParameter("Property ID", aesPROPERTY_ID.TypeID, true);
            addReplyParameter("Value", I24DataType.GetTypeID(propertyType));

            return ExecuteAsync([propertyId]);
		}

        public Task<GetPropertyResponse> ExecuteAsync(II24Property property)
        {
            SendTypeList.Clear();
            ReplyTypeList.Clear();

            addSendParameter("Property ID", aesPROPERTY_ID.TypeID);

            addReplyParameter("Property ID", aesPROPERTY_ID.TypeID, true);
            addReplyParameter("Value", I24DataType.GetTypeID(property.PropertyType));

            return ExecuteAsync([property.PropertyID]);
        }

		protected override GetPropertyResponse InterpretResponse(i24Message response)
		{
			return new GetPropertyResponse((aesPROPERTY_ID)response.Parameters[0], response.Parameters[1]);
		}
	}

	public class GetPropertyResponse
	{
		public GetPropertyResponse(aesPROPERTY_ID propertyId, I24DataType value)
		{
			PropertyId = propertyId;
			Value = value;
		}

		public aesPROPERTY_ID PropertyId { get; }
		public I24DataType Value { get; }
	}
}
