/*
 * Write message that switches channel one masking EQ on or off by setting byte 3 of a fixed
 * seven-byte template. Byte 2 is 0x01 here and 0x02 in the channel two variant.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;

internal class AL006SwitchMaskingEQMessageCH1 : ObsaniaUDPMessage
{
    internal bool Enable { get; }

    protected override Types.AccHeader Header => Types.AccHeader.ACC_HEADER_WRITE;
    protected override Types.AccCommand Command => Types.AccCommand.ACC_CMD_GEQ;
    protected override ushort PayloadSize => 0x07;

    public AL006SwitchMaskingEQMessageCH1(bool enable)
    {
        Enable = enable;
    }


    protected override byte[] BuildPayload()
    {
        var msg = new byte[] {0x01, 0x01, 0x01, 0x00, 0xFF, 0xFF, 0x00};
        msg[3] = Enable ? (byte) 0x01 : (byte) 0x00;

        return msg;
    }
}
