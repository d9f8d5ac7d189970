/*
 * Builds a write message that sets user preset parameters, sent over the ObsaniaConmonMessage
 * transport. Each Properties entry becomes a three-byte record starting at offset 1. Byte 0 and
 * the final byte are left zero.
 */
using System;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;

/// <summary>
/// Same three-byte record layout as the AL006 user parameter message, sent as a ObsaniaConmonMessage.
/// </summary>
public class AL003MSetUserParameterMessage : ObsaniaConmonMessage
{
    public Dictionary<Types.AccParameter, byte> Properties { get; }

    public AL003MSetUserParameterMessage(Dictionary<Types.AccParameter, byte> setProperties)
    {
        Properties = setProperties;
    }

    protected override Types.AccHeader Header => Types.AccHeader.ACC_HEADER_WRITE;
    protected override Types.AccCommand Command => Types.AccCommand.ACC_CMD_USER_PRESET;

    protected override ushort PayloadSize => (ushort) (3 * Properties.Count + 2);

    protected override byte[] BuildPayload()
    {
        var body = new byte[PayloadSize];
        var i = 0;
        foreach (var property in Properties)
        {
            var parameter = BitConverter.GetBytes((ushort) property.Key);
            // BitConverter follows host byte order, so on a little-endian machine index 1 is the
            // high byte and the id goes out high byte first; for example id 0x0102 gives
            // body[1]=0x01 and body[2]=0x02.
            body[3 * i + 1] = parameter[1];
            body[3 * i + 2] = parameter[0];
            body[3 * i + 3] = property.Value;
            i++;
        }

        return body;
    }
}
