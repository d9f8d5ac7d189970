/*
 * Specialises the channel-1 pass-filter message as a low-pass filter by passing
 * FilterClasses.LoPass to its base and overriding FilterType with 0x03.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetMaskingLoPassMessageCH1 : AL006SetPassEQMessageCH1
    {
        public AL006SetMaskingLoPassMessageCH1(bool enabled, int frequency, Slopes slope) : base(enabled, FilterClasses.LoPass, frequency, slope)
        {
        }

        protected override byte FilterType => 0x03;
    }
}
