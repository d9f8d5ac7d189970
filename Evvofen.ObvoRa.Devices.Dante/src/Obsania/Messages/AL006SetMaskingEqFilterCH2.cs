/*
 * Maps masking EQ band numbers 1 to 18 on channel 2 onto the device's EQ indices, reusing the
 * parametric EQ message for everything else.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetMaskingEqFilterCH2 : AL006SetParametricEQMessage
    {
        public AL006SetMaskingEqFilterCH2(byte index, bool enable, double gain, int centerFrequency, double bandwidth) : base(index, enable, gain, centerFrequency, bandwidth)
        {
            // The base constructor has already received the raw index before this range check
            // runs.
            if (index < 1 || index > 18)
                throw new System.ArgumentOutOfRangeException(nameof(index));

            // Bands 1 to 18 become EqIndex values 48 to 65.
            EqIndex = (byte)(index + 47);
        }

        protected override byte EqIndex { get; }
    }
}
