/*
 * Sends the same request as CheckMemory, an address space, an offset and a block count, but reads
 * a reply whose last field is a 4-byte checksum. The constructor fixes the parameter layout once,
 * and ExecuteAsync converts its arguments in send order. InterpretResponse casts reply parameters
 * 0 to 3 in registration order, with the checksum read as UDWORD in both the cast and
 * CheckMemory32Response.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class CheckMemory32 : I24Method<CheckMemory32Response>
    {
        public CheckMemory32()
        {
            base.addSendParameter("Address Space Code", UBYTE.TypeID);
            base.addSendParameter("Address Offset", UDWORD.TypeID);
            base.addSendParameter("Length (256 byte blocks)", UWORD.TypeID);

            base.addReplyParameter("Address Space Code", UBYTE.TypeID);          // 0   - 1   
            base.addReplyParameter("Absolute Address", UDWORD.TypeID);          // 1   - 4   
            base.addReplyParameter("Length (256 byte blocks)", UWORD.TypeID);         // 5   - 2   
            // Widening the checksum from 2 to 4 bytes moves the end of the reply from 9 to 11
            // bytes; the cast at index 3 in InterpretResponse stays UDWORD to match this
            // registration.
            base.addReplyParameter("32-bit Checksum", UDWORD.TypeID);         // 7   - 4  
        }

        public Task<CheckMemory32Response> ExecuteAsync(byte addressSpaceCode, uint addressOffset, ushort length)
        {
            return base.ExecuteAsync(new I24DataType[] { (UBYTE)addressSpaceCode, (UDWORD)addressOffset, (UWORD)length });
        }

        protected override CheckMemory32Response InterpretResponse(i24Message response)
        {
            return new CheckMemory32Response((UBYTE)response.Parameters[0],     // 0   - 1   
                                             (UDWORD)response.Parameters[1],    // 1   - 4   
                                             (UWORD)response.Parameters[2],     // 5   - 2   
                                             (UDWORD)response.Parameters[3]);   // 7   - 4  
        }
    }

    /// <summary>
    /// Holds the four reply values as received; no step compares the returned length or address
    /// with what was sent.
    /// </summary>
    public class CheckMemory32Response
    {
        public CheckMemory32Response(UBYTE addressSpaceCode, UDWORD absoluteAddress, UWORD length, UDWORD checksum32)
        {
            this.AddressSpaceCode = addressSpaceCode;
            this.AbsoluteAddress = absoluteAddress;
            this.Length = length;
            this.Checksum32 = checksum32;
        }

        public UBYTE AddressSpaceCode { get; }    //	0   - 1   
        public UDWORD AbsoluteAddress { get; }    //	1   - 4   
        public UWORD Length { get; }    //	5   - 2   
        public UDWORD Checksum32 { get; }   //	7   - 4  
    }
}
