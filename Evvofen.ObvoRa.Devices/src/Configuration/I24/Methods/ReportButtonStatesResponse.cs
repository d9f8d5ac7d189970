/*
 * Carries a unit number and the button states for that unit as a bit set. Both are stored as
 * passed and exposed read-only.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    using Evvofen.Garrinor.I24.Types;

    public class ReportButtonStatesResponse
    {
        public ReportButtonStatesResponse(UBYTE unitNumber, evvofenBitSet buttonStates)
        {
            UnitNumber = unitNumber;
            ButtonStates = buttonStates;
        }

        public UBYTE UnitNumber { get; }
        public evvofenBitSet ButtonStates { get; }
    }
}
