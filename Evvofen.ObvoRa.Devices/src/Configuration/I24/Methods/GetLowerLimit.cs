/*
 * Reads a property's lower limit in the property's own data type. Each call clears and redeclares
 * the send and reply types, because the value's type ID comes from TDataType. The value is reply
 * parameter 1, after the property ID.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class GetLowerLimit
    : I24Method
{
    public async Task<TDataType> ExecuteAsync<TDataType>(II24Property<TDataType> property)
        where TDataType : I24DataType
    {
        SendTypeList.Clear();
        ReplyTypeList.Clear();

        addSendParameter("Property ID", 78);

        addReplyParameter("Property ID", 78, true);
        addReplyParameter("Value", I24DataType.GetTypeID<TDataType>());

        return (TDataType)(await ExecuteAsync([property.PropertyID], i24TransportStatus.tstat_ACK,
            i24MessageStatus.mstat_ALWAYS_ACK).ConfigureAwait(false)).Parameters[1];
    }
}
