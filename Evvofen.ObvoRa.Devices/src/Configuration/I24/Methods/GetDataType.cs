/*
 * Asks the device for the data type of a property, sending the string ID as an aesMEMBER_ID. It
 * returns the single reply parameter as evvofenDATA_TYPE.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class GetDataType : I24Method<evvofenDATA_TYPE>
{
    public GetDataType()
    {
        addSendParameter("PropertyID", 75);

        addReplyParameter("Data Type", 128);
    }

    public Task<evvofenDATA_TYPE> ExecuteAsync(string propertyID)
    {
        return ExecuteAsync([new aesMEMBER_ID(propertyID)]);
    }

    protected override evvofenDATA_TYPE InterpretResponse(i24Message response)
    {
        return (evvofenDATA_TYPE)response.Parameters[0];
    }
}
