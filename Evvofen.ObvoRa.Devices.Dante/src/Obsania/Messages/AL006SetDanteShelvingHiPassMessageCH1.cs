/*
 * Filter type 5 with the hi-pass class, using the channel-one base overload that takes frequency,
 * gain and slope as doubles.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetDanteShelvingHiPassMessageCH1 : AL006SetPassEQMessageCH1
    {
        public AL006SetDanteShelvingHiPassMessageCH1(bool enabled, double frequency, double gain, double slope) : base(enabled, FilterClasses.HiPass, frequency, gain, slope)
        {
        }

        protected override byte FilterType => 5;
    }
}
