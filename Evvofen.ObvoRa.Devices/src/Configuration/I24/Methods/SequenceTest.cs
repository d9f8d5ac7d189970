/*
 * Starts a sequence test on a device owned by a TestManager and returns the test serial number
 * from the reply. The mode flags come from the caller's set choice and from whether the manager's
 * completion and live report events have been registered. Both event IDs are always sent after the
 * sequence number.
 */
using System;
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class SequenceTest : I24Method<SequenceTestResponse>
    {
        [Flags]
        public enum TestMode : ushort
        {
            DontSaveOK = 0x0001,
            DontSaveFault = 0x002,
            DontSaveUnkown = 0x004,
            DontSaveSet = 0x008,
            ReadNotSet = 0x0010,
            Continuous = 0x0020,
            LiveReport = 0x0040,
            ReportComplete = 0x0080,
            DontSendFaultReport = 0x0100,
            Set = 0x1000,
            Circuit = 0x4000,
            Sequence = 0X8000
        }

        public SequenceTest()
        {
            addSendParameter("TestModeFlags", 2);
            addSendParameter("TestSequenceNumber", 2);
            addSendParameter("CompletRepMsgID", 76);
            addSendParameter("LiveReportMessageID", 76);
            addReplyParameter("TestSerialNumber", 2);
        }

        public Task<SequenceTestResponse> ExecuteAsync(bool set, ushort testSequenceNumber)
        {
            // Sequence is always set, and exactly one of Set or ReadNotSet is added. With set
            // false and both events registered, the value is 0x8000 | 0x0010 | 0x0080 | 0x0040 =
            // 0x80D0.
            TestMode testMode = TestMode.Sequence;

            if (set)
            {
                testMode |= TestMode.Set;
            }
            else
            {
                testMode |= TestMode.ReadNotSet;
            }

            // ParentObject is cast to TestManager here and below, so a parent of any other type
            // throws InvalidCastException.
            if (((TestManager)ParentObject).TestCompleteReportEvent.BeenRegisteredFor == true)
            {
                testMode |= TestMode.ReportComplete;
            }

            if (((TestManager)ParentObject).LiveTestReportEvent.BeenRegisteredFor == true)
            {
                testMode |= TestMode.LiveReport;
            }
            
            return ExecuteAsync((UWORD)(ushort)testMode, (UWORD)testSequenceNumber, (aesMESSAGE_ID)((TestManager)ParentObject).TestCompleteReportEvent.EventID.Value, (aesMESSAGE_ID)((TestManager)ParentObject).LiveTestReportEvent.EventID.Value);
        }

        protected override SequenceTestResponse InterpretResponse(i24Message response)
        {
            return new SequenceTestResponse((UWORD)response.Parameters[0]);
        }
    }
}
