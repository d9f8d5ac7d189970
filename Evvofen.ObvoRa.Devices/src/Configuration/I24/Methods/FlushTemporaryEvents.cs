/*
 * Asks the device to flush temporary events, either with a one-byte action code or with an empty
 * parameter list that leaves out the only declared send parameter.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class FlushTemporaryEvents : I24Method
{
    public FlushTemporaryEvents()
    {
        addSendParameter("Action Code", 1, false, true);
    }

    public Task ExecuteAsync()
    {
        return ExecuteAsync([], i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK);
    }

    public Task ExecuteAsync(byte actionCode)
    {
        return ExecuteAsync([(UBYTE)actionCode], i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK);
    }
}
