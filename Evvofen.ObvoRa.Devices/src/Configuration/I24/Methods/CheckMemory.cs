/*
 * Asks a device to check a memory range and returns what it reports about that range. The
 * constructor registers three send and four reply parameters once. ExecuteAsync wraps its
 * arguments in I24 types in the same order as the send registrations. InterpretResponse reads the
 * reply parameters back by their registration index into a read-only CheckMemoryResponse.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class CheckMemory : I24Method<CheckMemoryResponse>
    {
        public CheckMemory()
        {
            addSendParameter("Address Space Code", UBYTE.TypeID);
            addSendParameter("Address Offset", UDWORD.TypeID);
            // Per its label, the length counts 256-byte blocks, so 4 spans 1024 bytes and 65535
            // spans 16,776,960 bytes.
            addSendParameter("Length (256 byte blocks)", UWORD.TypeID);

            // The trailing comments read as byte offset and width, each offset being the previous
            // offset plus its width, so this reply ends after 9 bytes.
            addReplyParameter("Address Space Code", UBYTE.TypeID);    // 0   - 1   
            addReplyParameter("Absolute Address", UDWORD.TypeID);    // 1   - 4   
            addReplyParameter("Length (256 byte blocks)", UWORD.TypeID);    // 5   - 2   
            addReplyParameter("Checksum", UWORD.TypeID);    // 7   - 2  
        }

        public Task<CheckMemoryResponse> ExecuteAsync(byte addressSpaceCode, uint addressOffset, ushort length)
        {
            return this.ExecuteAsync(new I24DataType[] { (UBYTE)addressSpaceCode, (UDWORD)addressOffset, (UWORD)length });
        }

        protected override CheckMemoryResponse InterpretResponse(i24Message response)
        {
            return new CheckMemoryResponse((UBYTE)response.Parameters[0],      // 0   - 1   
                                           (UDWORD)response.Parameters[1],     // 1   - 4   
                                           (UWORD)response.Parameters[2],      // 5   - 2   
                                           (UWORD)response.Parameters[3]);     // 7   - 2   
        }
    }

    public class CheckMemoryResponse
    {
        public CheckMemoryResponse(UBYTE addressSpaceCode, UDWORD absoluteAddress, UWORD length, UWORD checksum)
        {
            this.AddressSpaceCode = addressSpaceCode;
            // The reply gives an absolute address, while the request sent an offset within the
            // address space.
            this.AbsoluteAddress = absoluteAddress;
            this.Length = length;
            this.Checksum = checksum;
        }

        public UBYTE AddressSpaceCode { get; }    //	0   - 1   
        public UDWORD AbsoluteAddress { get; }    //	1   - 4   
        public UWORD Length { get; }    //	5   - 2   
        public UWORD Checksum { get; }    //	7   - 2   
    }
}
