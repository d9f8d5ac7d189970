/*
 * Starts a circuit test on a device and returns the single UWORD it replies with, registered as
 * the test serial number. TestMode is a bit field that callers combine with OR. ExecuteAsync sends
 * it with five further fields in the order the constructor registered them, and InterpretResponse
 * returns reply parameter 0 unchanged.
 */
using Evvofen.Garrinor.I24.Types;
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class CircuitTest : I24Method<UWORD>
    {
        /// <summary>
        /// Each member is one bit, so Circuit | LiveReport gives 0x4040 and goes out as one 16-bit
        /// word; bits 0x0200, 0x0400, 0x0800 and 0x2000 have no name here.
        /// </summary>
        [Flags]
        public enum TestMode : ushort
        {
            DontSaveOK = 0x0001,
            DontSaveFault = 0x0002,
            DontSaveUnkown = 0x0004,
            DontSaveSet = 0x0008,
            ReadNotSet = 0x0010,
            Continuous = 0x0020,
            LiveReport = 0x0040,
            ReportComplete = 0x0080,
            DontSendFaultReport = 0x0100,
            Set = 0x1000,
            Circuit = 0x4000,
            Sequence = 0x8000
        }

        public CircuitTest()
        {
            base.addSendParameter("TestModeFlags", UWORD.TypeID);
            base.addSendParameter("TestSequenceNumber", UWORD.TypeID);
            base.addSendParameter("TestPointID", UWORD.TypeID);
            base.addSendParameter("TestSettingsCode", UWORD.TypeID);
            base.addSendParameter("CompletRepMsgID", aesMESSAGE_ID.TypeID);
            base.addSendParameter("LiveReportMessageID", aesMESSAGE_ID.TypeID);

            base.addReplyParameter("TestSerialNumber", UWORD.TypeID);   // 0 - 2
        }

        public Task<UWORD> ExecuteAsync(TestMode testModeFlags, ushort testSequenceNumber, ushort testPointID, ushort testSettingCode, ushort completeRepMsgID, ushort liveReportMessageID)
        {
            // The enum is cast to its ushort base before becoming a UWORD, and the two message IDs
            // go out as aesMESSAGE_ID, as registered.
            return base.ExecuteAsync(new I24DataType[] { (UWORD)(ushort)testModeFlags, (UWORD)testSequenceNumber, (UWORD)testPointID, (UWORD)testSettingCode, (aesMESSAGE_ID)completeRepMsgID, (aesMESSAGE_ID)liveReportMessageID });
        }

        protected override UWORD InterpretResponse(Evvofen.Garrinor.I24.i24Message response)
        {
            return (UWORD)response.Parameters[0];
        }
    }
}
