/*
 * Filter type 5 with the lo-pass class, passing the enable flag, an integer frequency and a Slopes
 * value to the channel-two base constructor.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    /// <summary>
    /// Shelving lo-pass filter on dante output CH2.
    /// </summary>
    internal class AL006SetDanteShelvingLoPassMessageCH2 : AL006SetPassEQMessageCH2
    {
        public AL006SetDanteShelvingLoPassMessageCH2(bool enabled, int frequency, Slopes slope) : base(enabled, FilterClasses.LoPass, frequency, slope)
        {
        }

        protected override byte FilterType => 5;
    }
}
