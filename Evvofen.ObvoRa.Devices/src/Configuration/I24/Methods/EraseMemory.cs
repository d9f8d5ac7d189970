/*
 * Asks the device to erase memory given by an address space code, a 32-bit offset and a length
 * counted in 256-byte blocks, with or without a trailing one-byte value.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class EraseMemory : I24Method
{
    public EraseMemory()
    {
        addSendParameter("Address Space Code", 1);
        addSendParameter("Address Offset", 4);
        addSendParameter("Length (256 byte blocks)", 2);
        addSendParameter("Full Value", 1, false, true);
    }

    /// <summary>
    /// Sends only the first three declared parameters and leaves out the trailing one-byte value.
    /// </summary>
    public Task ExecuteAsync(byte addressSpaceCode, uint addressOffset, ushort length)
    {
        return ExecuteAsync([(UBYTE)addressSpaceCode, (UDWORD)addressOffset, (UWORD)length],
            i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK);
    }

    public Task ExecuteAsync(byte addressSpaceCode, uint addressOffset, ushort length, byte fullValue)
    {
        return ExecuteAsync([(UBYTE)addressSpaceCode, (UDWORD)addressOffset, (UWORD)length, (UBYTE)fullValue],
            i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK);
    }
}
