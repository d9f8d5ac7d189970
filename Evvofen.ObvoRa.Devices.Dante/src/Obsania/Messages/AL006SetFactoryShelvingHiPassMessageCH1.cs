/*
 * Filter type 4 with the hi-pass class on channel one, passing enable, integer frequency and
 * Slopes value to the base.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetFactoryShelvingHiPassMessageCH1 : AL006SetPassEQMessageCH1
    {
        public AL006SetFactoryShelvingHiPassMessageCH1(bool enabled, int frequency, Slopes slope) : base(enabled, FilterClasses.HiPass, frequency, slope)
        {
        }

        protected override byte FilterType => 4;
    }
}
