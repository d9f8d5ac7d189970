/*
 * Filter type 5 with the hi-pass class on channel two, passing an integer frequency and a Slopes
 * value to the base.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetDanteShelvingHiPassMessageCH2 : AL006SetPassEQMessageCH2
    {
        public AL006SetDanteShelvingHiPassMessageCH2(bool enabled, int frequency, Slopes slope) : base(enabled, FilterClasses.HiPass, frequency, slope)
        {
        }

        protected override byte FilterType => 5;
    }
}
