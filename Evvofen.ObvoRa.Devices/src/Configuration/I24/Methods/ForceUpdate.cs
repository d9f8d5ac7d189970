/*
 * Sends one boolean design-change flag, declared with send type 13, under the ACK transport and
 * always-ACK message statuses.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class ForceUpdate : I24Method
{
    public ForceUpdate()
    {
        addSendParameter("Design Change", 13);
    }

    public Task ExecuteAsync(bool designChange)
    {
        return ExecuteAsync([(BOOLEAN)designChange], i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK);
    }
}
