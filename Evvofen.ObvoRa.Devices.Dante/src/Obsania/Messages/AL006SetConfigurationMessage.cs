/*
 * Write message carrying a fixed leading 0x01, then the configuration and preset numbers.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;

internal class AL006SetConfigurationMessage : ObsaniaUDPMessage
{
    protected override Types.AccHeader Header => Types.AccHeader.ACC_HEADER_WRITE;
    protected override Types.AccCommand Command => Types.AccCommand.ACC_CMD_CHKSS;

    protected override ushort PayloadSize => 0x4;

    public int config { get; set; }
    public int preset { get; set; }

    protected override byte[] BuildPayload()
    {
        // The byte casts keep only the low eight bits, so a config of 257 is sent as 1.
        return new byte[]
        {
            0x01, (byte) config, (byte) preset
        };
    }
}
