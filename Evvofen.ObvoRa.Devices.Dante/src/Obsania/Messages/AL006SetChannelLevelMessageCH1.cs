/*
 * Uses level type 1 of the shared level message and passes level and mute to the base unchanged.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetChannelLevelMessageCH1 : AL006SetLevelMessage
    {
        public AL006SetChannelLevelMessageCH1(int level, bool muteState) : base(level, muteState)
        {
        }

        protected override int LevelType => 1;
    }
}
