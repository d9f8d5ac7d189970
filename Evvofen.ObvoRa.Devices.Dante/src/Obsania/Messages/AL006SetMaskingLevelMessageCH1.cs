/*
 * Sets the channel-1 masking level through the shared level message, with LevelType 0x03, a -50 to
 * -20 range and a device mapping without the base class's tenfold scaling.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetMaskingLevelMessageCH1 : AL006SetLevelMessage
    {
        public AL006SetMaskingLevelMessageCH1(int level, bool muteState) : base(level, muteState)
        {
        }

        protected override int MinLevel => -50;
        protected override int MaxLevel => -20;
        protected override int LevelType => 0x03;

        protected override ushort LevelToDeviceLevel(int level)
        {
            // Only an offset of 50 is applied, so -50 maps to 0 and -20 maps to 30.
            return (ushort)(level + 50);
        }
    }
}
