/*
 * Requests profiler timing data from an optional item offset and returns the raw reply without
 * parsing it. The declared reply layout is a bucket count and the profiler run time, followed by
 * each bucket's ID and its last, minimum and maximum times.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class GetProfileData : I24Method
{
    public GetProfileData()
    {
        addSendParameter("Item Offset", 2, false, true);

        addReplyParameter("Number of Buckets", 2);
        addReplyParameter("Profiler Run Time", 4);
        addReplyParameter("Bucket ID", 2, false, false, 0);
        addReplyParameter("Bucket Last Time", 4, false, false, 0);
        addReplyParameter("Bucket Min Time", 4, false, false, 0);
        addReplyParameter("Bucket Max Time", 4, false, false, 0);
    }

    public Task<i24Message> ExecuteAsync()
    {
        return ExecuteAsync([], i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK);
    }

    public Task<i24Message> ExecuteAsync(ushort itemOffset)
    {
        return ExecuteAsync([(UWORD)itemOffset], i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK);
    }
}
