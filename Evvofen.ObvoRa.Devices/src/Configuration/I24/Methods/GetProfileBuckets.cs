/*
 * Lists the device's profile buckets from an optional starting offset, each by its 16-bit ID and
 * its name. The reply is a count followed by groups of ID, name length and name, and
 * InterpretResponse turns each group into a ProfileBucketRecord.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class GetProfileBuckets : I24Method<List<ProfileBucketRecord>>
{
    public GetProfileBuckets()
    {
        addSendParameter("Item Offset", 2, false, true);

        addReplyParameter("Number of Buckets", 2);
        addReplyParameter("Bucket ID", 2, false, false, 0);
        addReplyParameter("Bucket Name Length", 1, false, false, 0, true);
        addReplyParameter("Bucket Name", 14, false, false, 0, false, true);
    }

    public Task<List<ProfileBucketRecord>> ExecuteAsync()
    {
        return ExecuteAsync([]);
    }

    public Task<List<ProfileBucketRecord>> ExecuteAsync(ushort itemOffset)
    {
        return ExecuteAsync([(UWORD)itemOffset]);
    }

    protected override List<ProfileBucketRecord> InterpretResponse(i24Message response)
    {
        var recordCount = (UWORD)response.Parameters[0];
        var list = new List<ProfileBucketRecord>();

        for (var i = 0; i < recordCount.Value; i++)
        {
            // Each bucket takes three parameters and the name length is skipped, so bucket i = 1
            // reads its ID from parameter 4 and its name from parameter 6.
            list.Add(
                new ProfileBucketRecord(
                    (UWORD)response.Parameters[(i * 3) + 1],
                    (STRING)response.Parameters[(i * 3) + 3]));
        }

        return list;
    }
}
