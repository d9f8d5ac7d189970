/*
 * Reads a run of bytes from a device address space. The request carries a space code, an offset
 * and a length. The reply echoes the space code, gives an absolute address and a length, and then
 * has one UBYTE slot per data byte.
 */
using System.Linq;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class ReadMemoryResponse
{
    public ReadMemoryResponse(UBYTE addressSpaceCode, UDWORD absoluteAddress, byte[] dataBytes)
    {
        AddressSpaceCode = addressSpaceCode;
        AbsoluteAddress = absoluteAddress;
        // The array reference is stored as given, so later changes by the caller show through
        // DataBytes.
        DataBytes = dataBytes;
    }

    public UBYTE AddressSpaceCode { get; }
    public UDWORD AbsoluteAddress { get; }
    public byte[] DataBytes { get; }
}

public class ReadMemory : I24Method<ReadMemoryResponse>
{
    public ReadMemory()
    {
        addSendParameter("Address Space Code", UBYTE.TypeID);
        addSendParameter("Address Offset", UDWORD.TypeID);
        addSendParameter("Length (bytes)", UWORD.TypeID);

        addReplyParameter("Address Space Code", UBYTE.TypeID);
        addReplyParameter("Absolute Address", UDWORD.TypeID);
        addReplyParameter("Length", UWORD.TypeID);
        addReplyParameter("Data Byte", UBYTE.TypeID, false, false, 2);
    }

    public Task<ReadMemoryResponse> ExecuteAsync(
        byte addressSpaceCode,
        uint addressOffset, 
        ushort length)
    {
        return ExecuteAsync([(UBYTE)addressSpaceCode, (UDWORD)addressOffset, (UWORD)length]);
    }

    /// <summary>
    /// Skip(3) drops the space code, address and length slots, so each remaining slot becomes one
    /// byte: a reply with 4 data bytes has 7 parameters and yields indexes 3 to 6. The array size
    /// comes from the slot count, not from the length slot, and a slot that is not a UBYTE makes
    /// Cast throw InvalidCastException when ToArray runs.
    /// </summary>
    protected override ReadMemoryResponse InterpretResponse(i24Message response)
    {
        return new ReadMemoryResponse(
            (UBYTE) response.Parameters[0],
            (UDWORD) response.Parameters[1],
            response.Parameters
                .Skip(3)
                .Cast<UBYTE>()
                .Select(b => b.Value)
                .ToArray());
    }
}
