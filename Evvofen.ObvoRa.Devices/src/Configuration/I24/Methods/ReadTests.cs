/*
 * Reads the test summaries for a given test sequence number. The constructor declares the send and
 * reply layouts. ExecuteAsync wraps the number as a UWORD and hands it to the base execution.
 * InterpretResponse then turns the reply's flat parameter list into records, reading the
 * parameters in declaration order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    /// <summary>
    /// Returns one record per test summary; the reply is a count followed by six parameters per
    /// test.
    /// </summary>
    public class ReadTests : I24Method<List<ReadTestsRecord>>
    {
        public ReadTests()
        {
            addSendParameter("TestSequenceNumber", 2);

            addReplyParameter("NumberOfItems", 2);
            // The six per-test parameters are declared in the order InterpretResponse reads them,
            // so any reordering here must be matched by the index offsets in the loop.
            addReplyParameter("TestSerialNumber", 2, false, false, 0);
            addReplyParameter("TestSequenceNumber", 2, false, false, 0);
            addReplyParameter("TestModeFlags", 2, false, false, 0);
            addReplyParameter("TestDateTime", 169, false, false, 0);
            addReplyParameter("PassCount", 2, false, false, 0);
            addReplyParameter("FailCount", 2, false, false, 0);
        }

        public Task<List<ReadTestsRecord>> ExecuteAsync(ushort testSequenceNumber)
        {
            return base.ExecuteAsync((UWORD)testSequenceNumber);
        }

        protected override List<ReadTestsRecord> InterpretResponse(i24Message response)
        {
            UWORD numberOfItems = (UWORD)response.Parameters[0];

            List<ReadTestsRecord> testsList = new List<ReadTestsRecord>();

            // Record i reads indices 1 + i*6 through 6 + i*6; with a count of zero the list is
            // empty.
            for (int i = 0; i < numberOfItems.Value; i++)
            {
                // Casts follow the declared reply types: the fourth field of each record is an
                // evvofenDATE_TIME and the other five are UWORD.
                testsList.Add(new ReadTestsRecord((UWORD)response.Parameters[1 + (i * 6)], (UWORD)response.Parameters[2 + (i * 6)], (UWORD)response.Parameters[3 + (i * 6)], (evvofenDATE_TIME)response.Parameters[4 + (i * 6)], (UWORD)response.Parameters[5 + (i * 6)], (UWORD)response.Parameters[6 + (i * 6)]));
            }

            return testsList;
        }
    }
}
