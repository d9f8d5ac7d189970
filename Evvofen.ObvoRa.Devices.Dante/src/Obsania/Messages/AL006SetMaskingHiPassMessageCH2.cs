/*
 * Specialises the channel-2 pass-filter message as a high-pass filter by passing
 * FilterClasses.HiPass to its base and overriding FilterType with 0x03.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetMaskingHiPassMessageCH2 : AL006SetPassEQMessageCH2
    {
        public AL006SetMaskingHiPassMessageCH2(bool enabled, int frequency, Slopes slope) : base(enabled, FilterClasses.HiPass, frequency, slope)
        {
        }

        protected override byte FilterType => 0x03;
    }
}
