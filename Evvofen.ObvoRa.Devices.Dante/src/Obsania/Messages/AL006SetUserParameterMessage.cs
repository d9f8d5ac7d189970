/*
 * Builds a user preset write for the UDP transport. Each Properties entry becomes a record of
 * parameter id, high byte first on a little-endian host, and value at offsets 1+3i; byte 0 and the
 * last byte stay zero. For example, two entries give an 8-byte body.
 */
using System;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;

public class AL006SetUserParameterMessage : ObsaniaUDPMessage
{
    public Dictionary<Types.AccParameter, byte> Properties { get; }

    public AL006SetUserParameterMessage(Dictionary<Types.AccParameter, byte> setProperties)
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
        // Records follow the dictionary's enumeration order, and an empty dictionary yields just
        // two zero bytes.
        foreach (var property in Properties)
        {
            var parameter = BitConverter.GetBytes((ushort) property.Key);
            body[3 * i + 1] = parameter[1];
            body[3 * i + 2] = parameter[0];
            body[3 * i + 3] = property.Value;
            i++;
        }

        return body;
    }
}
