/*
 * Maps a band number from 1 to 6 onto the device EQ index: bands 1–3 become 5–7 and bands 4–6
 * become 31–33, so band 5 gives 32. Any other number throws, but only after the base constructor
 * has already run.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetDanteEQMessageCH1 : AL006SetParametricEQMessage
    {
        public AL006SetDanteEQMessageCH1(int index, bool enable, double gain, int centerFrequency, double bandwidth) : base(index, enable, gain, centerFrequency, bandwidth)
        {
            if(index < 1 || index > 6)
                throw new ArgumentOutOfRangeException(nameof(index));
            if (index >= 1 && index <= 3)
                EqIndex = (byte)(index + 4);
            else if (index >= 4 && index <= 6)
                EqIndex = (byte)(index + 27);
        }

        protected override byte EqIndex { get; }
    }
}
