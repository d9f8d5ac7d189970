/*
 * Holds one test record as read-only values: the serial and sequence numbers, mode flags, a date
 * and time, and the pass and fail counts. The constructor stores each argument as given, with no
 * checks, and nothing can change it later.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    using Evvofen.Garrinor.I24;
    using Evvofen.Garrinor.I24.Types;

    public class ReadTestsRecord
    {
        public ReadTestsRecord(UWORD testSerialNumber, UWORD testSequenceNumber, UWORD testModeFlags, evvofenDATE_TIME testDateTime, UWORD passCount, UWORD failCount)
        {
            TestSerialNumber = testSerialNumber;
            TestSequenceNumber = testSequenceNumber;
            TestModeFlags = testModeFlags;
            TestDateTime = testDateTime;
            PassCount = passCount;
            FailCount = failCount;
        }

        public UWORD TestSerialNumber { get; }
        public UWORD TestSequenceNumber { get; }
        public UWORD TestModeFlags { get; }
        public evvofenDATE_TIME TestDateTime { get; }
        public UWORD PassCount { get; }
        public UWORD FailCount { get; }
    }
}
