/*
 * Uses level type 5 of the shared level message and passes level and mute to the base constructor
 * unchanged.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetDanteLevelMessageCH2 : AL006SetLevelMessage
    {
        public AL006SetDanteLevelMessageCH2(int level, bool muteState) : base(level, muteState)
        {
        }

        protected override int LevelType => 5;
    }
}
