/*
 * Reports an external test status to the device as two 16-bit words, the test code and item, plus
 * a one-byte status code, and returns the reply message.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class ExternalTestStatus : I24Method
{
    public ExternalTestStatus()
    {
        addSendParameter("TestCode", 2);
        addSendParameter("TestItem", 2);
        addSendParameter("StatusCode", 1);
    }

    public Task<i24Message> ExecuteAsync(ushort testCode, ushort testItem, byte statusCode)
    {
        return ExecuteAsync([(UWORD)testCode, (UWORD)testItem, (UBYTE)statusCode],
            i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK);
    }
}
