/*
 * Reads the GetMfrLowerLimit value of a property, typed by TDataType. The send and reply types are
 * cleared and redeclared on every call so the value type fits the caller. Parameter 1 of the reply
 * is returned.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class GetMfrLowerLimit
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
