/*
 * Reads a block of binary data given by a 16-bit byte offset and byte count. The reply repeats the
 * offset and count first, so InterpretResponse skips those two and returns the remaining byte
 * parameters as an array.
 */
using System.Linq;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class GetBinaryData : I24Method<byte[]>
{
    public GetBinaryData()
    {
        addSendParameter("ByteOffset", 2);
        addSendParameter("NumberOfBytes", 2);

        addReplyParameter("ByteOffset", 2);
        addReplyParameter("NumberOfBytes", 2);
        addReplyParameter("Data", 1, false, false, 1);
    }

    public Task<byte[]> ExecuteAsync(UWORD byteOffset, UWORD numberOfBytes)
    {
        return ExecuteAsync([byteOffset, numberOfBytes]);
    }

    protected override byte[] InterpretResponse(i24Message response)
    {
        return response.Parameters.Skip(2).Cast<UBYTE>().Select(b => b.Value).ToArray();
    }
}
