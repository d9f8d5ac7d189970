/*
 * Hi-pass form of the channel-one pass filter message. It fixes filter type 2 and forwards enable,
 * frequency and slope to the base.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetDanteHiPassMessageCH1 : AL006SetPassEQMessageCH1
    {
        public AL006SetDanteHiPassMessageCH1(bool enabled, int frequency, Slopes slope) : base(enabled, FilterClasses.HiPass, frequency, slope)
        {
        }

        protected override byte FilterType => 2;

    }
}
