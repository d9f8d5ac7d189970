/*
 * Sends an element ID, a byte count and a block of data as one I24 request, then turns the reply
 * into an AddModifyElementResponse. The constructor fixes the order of the send and reply
 * parameters. That order must match the argument order in ExecuteAsync and the indices that
 * InterpretResponse reads back.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    using System;
    using System.Threading.Tasks;
    using Evvofen.Garrinor.I24;
    using Evvofen.Garrinor.I24.Types;
    using static System.Linq.Enumerable;

    public class AddModifyElement : I24Method<AddModifyElementResponse>
    {
        /// <summary>
        /// Registration order is also the order of the reply list: Byte Offset at index 0, Element
        /// ID at 1, Number of Bytes at 2, and data from index 3 on.
        /// </summary>
        public AddModifyElement()
        {
            addSendParameter("Element ID", 2, false, false, -1, false, false, -1);
            addSendParameter("Number of Bytes", 2, false, false, -1, false, false, -1);
            addSendParameter("Data", 174, false, false, -1, false, false, -1);

            addReplyParameter("Byte Offset", 2, false, false, -1, false, false, -1);
            addReplyParameter("Element ID", 2, false, false, -1, false, false, -1);
            addReplyParameter("Number of Bytes", 2, false, false, -1, false, false, -1);
            addReplyParameter("Data", 1, false, false, 1, false, false, -1);
        }

        public Task<AddModifyElementResponse> ExecuteAsync(UInt16 elementID, Byte[] data)
        {
            // Number of Bytes comes from the array itself, so callers never pass it. A null array
            // throws at data.Length before anything is sent.
            return base.ExecuteAsync(
                (UWORD)elementID,                       // Element ID
                (UWORD)(ushort)data.Length,             // Number of Bytes
                new evvofenBitSet(data)                 // Data
            );
        }

        protected override AddModifyElementResponse InterpretResponse(i24Message response)
        {
            // Skip(3) drops the offset, ID and byte count and keeps every later reply parameter as
            // a data byte. Each of those parameters must be a UBYTE, or Cast throws.
            return new AddModifyElementResponse(
                    (UWORD)response.Parameters[0],                                                      // Byte Offset
                    (UWORD)response.Parameters[1],                                                      // Element ID
                    [.. response.Parameters.Skip(3).Cast<UBYTE>().Select(b => b.Value)]  // Data
                );
        }
    }

    public class AddModifyElementResponse
    {
        public AddModifyElementResponse(UWORD byteOffset, UWORD elementId, Byte[] dataBytes)
        {
            ByteOffset = byteOffset;
            ElementId = elementId;
            DataBytes = dataBytes;
        }

        public UWORD ByteOffset { get; }
        public UWORD ElementId { get; }
        public byte[] DataBytes { get; }
    }
}
