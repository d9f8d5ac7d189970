/*
 * Lists objects on the device from an optional starting offset, each as its handle and class ID.
 * The reply is a 16-bit count followed by handle and class ID pairs, which InterpretResponse turns
 * into GetObjectListRecord entries in reply order.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class GetObjectList : I24Method<List<GetObjectListRecord>>
{
    public GetObjectList()
    {
        addSendParameter("Object Offset", 2, false, true);

        addReplyParameter("Number of Objects in list", 2);
        addReplyParameter("Object Handle", 69, false, false, 0);
        addReplyParameter("Object ClassID", 68, false, false, 0);
    }

    public Task<List<GetObjectListRecord>> ExecuteAsync()
    {
        return ExecuteAsync([]);
    }

    public Task<List<GetObjectListRecord>> ExecuteAsync(ushort objectOffset)
    {
        // The offset is sent as an unsigned word, matching the declared send type 2.
        return ExecuteAsync([(UWORD)objectOffset]);
    }

    protected override List<GetObjectListRecord> InterpretResponse(i24Message response)
    {
        var recordCount = (UWORD)response.Parameters[0];
        var list = new List<GetObjectListRecord>();

        for (var i = 0; i < recordCount.Value; i++)
        {
            // Object i sits at parameters 2i + 1 and 2i + 2, so the third object (i = 2) reads
            // parameters 5 and 6.
            list.Add(
                new GetObjectListRecord(
                    (aesOBJ_HANDLE)response.Parameters[(2 * i) + 1],
                    (aesCLASS_ID)response.Parameters[(2 * i) + 2]));
        }

        return list;
    }
}
