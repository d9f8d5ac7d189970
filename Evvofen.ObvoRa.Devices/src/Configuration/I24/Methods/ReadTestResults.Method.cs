/*
 * Asks a device for stored test results and turns the reply into a ReadTestResultsResponse.
 * ExecuteAsync sends a reporting mode and a sequence or serial number, and can narrow the request
 * with a test point and an item offset. InterpretResponse reads a five-value header, then a run of
 * six-value records whose count comes from that header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.Devices.Helpers;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class ReadTestResults : I24Method<ReadTestResultsResponse>
    {
        public ReadTestResults()
        {
            // Only the first two send values are always supplied; ExecuteAsync leaves off the last
            // two when the caller does not give them.
            addSendParameter("ReportingMode", 2);
            addSendParameter("TestSeqOrSerialNumber", 2);
            addSendParameter("TestPointID", 2);
            addSendParameter("ItemOffset", 2);

            addReplyParameter("TestSerialNumber", 2);
            addReplyParameter("TestSequenceNumber", 2);
            addReplyParameter("TestModeFlags", 2);
            addReplyParameter("TestDateTime", 169);
            addReplyParameter("NumberOfRecords", 2);

            // These six entries describe one result record; the reply repeats them once per
            // record, which is why InterpretResponse walks the parameters in steps of six.
            addReplyParameter("DeltaTestTime", 2, false, false, 4);
            addReplyParameter("TestPointID", 2, false, false, 4);
            addReplyParameter("TestSettingCode", 2, false, false, 4);
            addReplyParameter("SetLevel", 132, false, false, 4);
            addReplyParameter("TestReading", 132, false, false, 4);
            addReplyParameter("TestResult", 1, false, false, 4);
        }

        protected override ReadTestResultsResponse InterpretResponse(i24Message response)
        {
            UWORD numberOfRecords = (UWORD)response.Parameters[4];

            var testResultsRecords = new List<ReadTestResultsRecord>();

            // Records start at index 5 and each takes six slots, so record 2 reads indices 17 to
            // 22. If reading or casting a record's values throws, the exception is logged and that
            // record is left out, so the list can be shorter than NumberOfRecords.
            for (int i = 0; i < numberOfRecords.Value; i++)
            {
                try
                {
                    UWORD deltaTestTime = (UWORD)response.Parameters[5 + (i * 6)];
                    UWORD testPointId = (UWORD)response.Parameters[6 + (i * 6)];
                    UWORD testSettingCode = (UWORD)response.Parameters[7 + (i * 6)];
                    evvofenDB2 setLevel = (evvofenDB2)response.Parameters[8 + (i * 6)];
                    evvofenDB2 testReading = (evvofenDB2)response.Parameters[9 + (i * 6)];
                    UBYTE testResult = (UBYTE)response.Parameters[10 + (i * 6)];

                    testResultsRecords.Add(new ReadTestResultsRecord(deltaTestTime, testPointId, testSettingCode, setLevel, testReading, testResult));
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }

            // The header values at indices 0 to 3 are read outside the try block, so a bad header
            // fails the whole call instead of being skipped.
            return new ReadTestResultsResponse((UWORD)response.Parameters[0], (UWORD)response.Parameters[1], (UWORD)response.Parameters[2], (evvofenDATE_TIME)response.Parameters[3], testResultsRecords);
        }

        public Task<ReadTestResultsResponse> ExecuteAsync(ushort reportingMode, ushort testSeqOrSerialNumber, ushort? testPointID = null, ushort? itemOffset = null)
        {
            var parameters = new System.Collections.ObjectModel.Collection<I24DataType>
            {
                (UWORD)reportingMode,
                (UWORD)testSeqOrSerialNumber,
            };

            if (testPointID.HasValue == true)
            {
                parameters.Add((UWORD)testPointID.Value);

                // An item offset is sent only after a test point ID; with (1, 5, null, 3) only two
                // values go out and the offset is ignored.
                if (itemOffset.HasValue == true)
                {
                    parameters.Add((UWORD?)itemOffset);
                }
            }

            return ExecuteAsync(parameters.ToArray());
        }
    }
}
