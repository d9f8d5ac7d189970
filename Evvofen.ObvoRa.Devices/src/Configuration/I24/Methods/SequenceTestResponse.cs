/*
 * Wraps the single test serial number of a sequence-test reply as a read-only value.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    using Evvofen.Garrinor.I24.Types;

    public class SequenceTestResponse
    {
        public SequenceTestResponse(UWORD testSerialNumber)
        {
            TestSerialNumber = testSerialNumber;
        }

        public UWORD TestSerialNumber { get; }
    }
}
