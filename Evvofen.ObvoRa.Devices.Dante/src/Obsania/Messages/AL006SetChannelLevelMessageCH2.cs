/*
 * Uses level type 4 of the shared level message and passes level and mute to the base unchanged.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetChannelLevelMessageCH2 : AL006SetLevelMessage
    {
        public AL006SetChannelLevelMessageCH2(int level, bool muteState) : base(level, muteState)
        {
        }

        protected override int LevelType => 4;
    }
}
