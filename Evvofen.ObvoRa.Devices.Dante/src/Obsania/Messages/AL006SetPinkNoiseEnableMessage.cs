/*
 * Builds a pink-noise write with three fixed leading bytes and an on/off flag. It then adds the
 * timeout in whole seconds, low byte first, and the level shifted by 50.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetPinkNoiseEnableMessage : ObsaniaUDPMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;

        protected override AccCommand Command => AccCommand.ACC_CMD_CHKSS;

        protected override ushort PayloadSize => 8;
        public bool PinkNoiseEnabled { get; set; }
        public TimeSpan PinkNoiseTimeout { get; set; }
        public double Level { get; set; }
        protected override byte[] BuildPayload()
        {
            // The level is shifted by 50 and truncated, so -20.5 becomes 29. Only levels from -50
            // to 205 map into a byte.
            byte val = (byte)(Level + 50);
            var totalsec = (ushort)PinkNoiseTimeout.TotalSeconds;
            // Fractional seconds are dropped, and the low byte comes first in the array, so 300 s
            // is sent as 44 then 1.
            var highB = (byte)(totalsec / 256);
            var lowB = (byte)(totalsec % 256);
            return [
                2,
                /*pinknoise mode*/ 1,
                /*external change*/ 1,
                PinkNoiseEnabled ? (byte)1 : (byte)0,
                lowB,
                highB,
                val
                ];
        }
    }
}
