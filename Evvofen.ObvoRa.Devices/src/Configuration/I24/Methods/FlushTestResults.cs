/*
 * Asks the device to flush test results chosen by two 16-bit words, a selection mode and a test
 * sequence or serial number value, and returns the reply message.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class FlushTestResults : I24Method
{
    public FlushTestResults()
    {
        addSendParameter("SelectionMode", 2);
        addSendParameter("TestSeqOrSerialNumber", 2);
    }

    public Task<i24Message> ExecuteAsync(
        ushort selectionMode,
        ushort testSeqOrSerialNumber)
    {
        return ExecuteAsync([(UWORD)selectionMode, (UWORD)testSeqOrSerialNumber],
            i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK);
    }
}
