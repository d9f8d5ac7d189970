/*
 * Write message selecting the PoE mode through an enable byte and a type byte. The type byte is
 * mapped from three specific modes.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;

internal class AL006SetPoeTypeMessage : ObsaniaUDPMessage
{
    protected override Types.AccHeader Header => Types.AccHeader.ACC_HEADER_WRITE;
    protected override Types.AccCommand Command => Types.AccCommand.ACC_CMD_CHKSS;
    protected override ushort PayloadSize => 0x6;

    public PoEType PoE { get; set; }

    protected override byte[] BuildPayload()
    {
        byte enablePoe = 0x00;
        // Auto is the only value that leaves the enable byte at 0; every other mode sets it to 1,
        // including modes whose type stays zero.
        if (PoE != PoEType.Auto)
            enablePoe = 0x01;

        // Any mode other than PoEPlusB, PoEStandard or PoEHighPower keeps type zero.
        byte applyType = 0x00;
        if (PoE == PoEType.PoEPlusB)
            applyType = 0x01;

        if (PoE == PoEType.PoEStandard)
            applyType = 0x02;

        if (PoE == PoEType.PoEHighPower)
            applyType = 0x03;

        return new byte[]
        {
            0xA1,
            enablePoe,
            applyType,
            0xFF,
            0x00
        };
    }
}
