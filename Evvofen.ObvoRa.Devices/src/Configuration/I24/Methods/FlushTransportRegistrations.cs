/*
 * Sends one maximum registration type as a 16-bit word and turns the two-word reply into a
 * response holding the used and unused entry counts, read in the order the constructor registers
 * them.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class FlushTransportRegistrations : I24Method<FlushTransportRegistrationsResponse>
{
    public FlushTransportRegistrations()
    {
        addSendParameter("Maximum Registration Type", 2);
        addReplyParameter("Used Entries", 2);
        addReplyParameter("Unused Entries", 2);
    }

    public Task<FlushTransportRegistrationsResponse> ExecuteAsync(ushort maxRegistrationType)
    {
        // This overload returns the typed response, so the reply passes through InterpretResponse
        // below.
        return ExecuteAsync([(UWORD)maxRegistrationType]);
    }

    /// <summary>
    /// The reply holds used entries at index 0 and unused entries at index 1.
    /// </summary>
    protected override FlushTransportRegistrationsResponse InterpretResponse(i24Message response)
    {
        return new FlushTransportRegistrationsResponse((UWORD)response.Parameters[0], (UWORD)response.Parameters[1]);
    }
}
