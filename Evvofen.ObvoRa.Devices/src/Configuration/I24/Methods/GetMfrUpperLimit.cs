/*
 * Reads a property's upper limit in two ways. The generic overload declares the value's type from
 * TDataType and returns reply parameter 1 directly. The overload taking a bare property ID
 * declares the value with type ID 0, and InterpretResponse wraps the returned ID and value in a
 * GetMfrUpperLimitResponse. Both overloads clear and redeclare the send and reply types, so one
 * instance can switch between them.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class GetMfrUpperLimit : I24Method<GetMfrUpperLimitResponse>
{
    public async Task<TDataType> ExecuteAsync<TDataType>(II24Property<TDataType> property)
        where TDataType : I24DataType
    {
        SendTypeList.Clear();
        ReplyTypeList.Clear();

        addSendParameter("Property ID", 78);

        addReplyParameter("Property ID", 78, true);
        addReplyParameter("Value", I24DataType.GetTypeID<TDataType>());

        return (TDataType)(await this.ExecuteAsync([property.PropertyID], i24TransportStatus.tstat_ACK,
            i24MessageStatus.mstat_ALWAYS_ACK).ConfigureAwait(false)).Parameters[1];
    }

    public Task<GetMfrUpperLimitResponse> ExecuteAsync(aesPROPERTY_ID propertyId)
    {
        SendTypeList.Clear();
        ReplyTypeList.Clear();

        addSendParameter("Property ID", 78);

        addReplyParameter("Property ID", 78, true);
        addReplyParameter("Value", 0);

        return base.ExecuteAsync([propertyId]);
    }

    protected override GetMfrUpperLimitResponse InterpretResponse(i24Message response)
    {
        return new GetMfrUpperLimitResponse((aesPROPERTY_ID)response.Parameters[0],
            response.Parameters[1]);
    }
}
