/*
 * Reads the device's list of address spaces and turns the reply into one record per space with its
 * code, base address, length, erased value and description. The constructor declares a starting
 * offset, which the parameterless overload leaves out. It also declares the reply layout: a
 * one-byte count followed by repeating groups. InterpretResponse walks those groups by the count,
 * and AddressSpaceCodeRecord only carries the parsed values.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class GetAddressSpaceCodes : I24Method<List<AddressSpaceCodeRecord>>
{
    public GetAddressSpaceCodes()
    {
        addSendParameter("Item Offset", 1, false, true);

        addReplyParameter("Number of Codes", 1);
        addReplyParameter("Address Space Code", 1, false, false, 0);
        addReplyParameter("Space Base Address", 4, false, false, 0);
        addReplyParameter("Space Length", 4, false, false, 0);
        addReplyParameter("Space Erased Value", 1, false, false, 0);
        addReplyParameter("Space Description Length", 1, false, false, 0, true);
        addReplyParameter("Space Description", 14, false, false, 0, false, true);
    }

    public Task<List<AddressSpaceCodeRecord>> ExecuteAsync()
    {
        return ExecuteAsync([]);
    }

    public Task<List<AddressSpaceCodeRecord>> ExecuteAsync(byte itemOffset)
    {
        return ExecuteAsync([(UBYTE)itemOffset]);
    }

    protected override List<AddressSpaceCodeRecord> InterpretResponse(i24Message response)
    {
        var recordCount = (UBYTE)response.Parameters[0];
        var list = new List<AddressSpaceCodeRecord>();

        // A count of zero yields an empty list.
        for (var i = 0; i < recordCount.Value; i++)
        {
            // Each space takes six reply parameters after the count, and the fifth one, the
            // description length, is skipped. For i = 1 the record reads parameters 7, 8, 9, 10
            // and 12.
            list.Add(new AddressSpaceCodeRecord(
                (UBYTE)response.Parameters[i * 6 + 1],
                (UDWORD)response.Parameters[i * 6 + 2],
                (UDWORD)response.Parameters[i * 6 + 3],
                (UBYTE)response.Parameters[i * 6 + 4],
                (STRING)response.Parameters[i * 6 + 6]));
        }

        return list;
    }
}

public class AddressSpaceCodeRecord(
    UBYTE addressSpaceCode,
    UDWORD baseAddress,
    UDWORD length,
    UBYTE erasedValue,
    STRING description)
{
    public UBYTE AddressSpaceCode { get; } = addressSpaceCode;
    public UDWORD BaseAddress { get; } = baseAddress;
    public UDWORD Length { get; } = length;
    public UBYTE ErasedValue { get; } = erasedValue;
    public STRING Description { get; } = description;
}
