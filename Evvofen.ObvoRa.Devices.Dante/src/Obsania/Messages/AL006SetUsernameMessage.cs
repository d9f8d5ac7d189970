/*
 * Builds the rename-command write carrying a username as exactly 16 ASCII bytes padded with zeros.
 * The name follows two leading bytes and is followed by a zero, which gives the 19 bytes declared
 * by PayloadSize.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;

internal class AL006SetUsernameMessage : ObsaniaUDPMessage
{
    public string Username { get; }

    protected override Types.AccHeader Header => Types.AccHeader.ACC_HEADER_WRITE;
    protected override Types.AccCommand Command => Types.AccCommand.ACC_CMD_RENAME;
    protected override ushort PayloadSize => 0x13;


    public AL006SetUsernameMessage(string username)
    {
        Username = username;
    }

    protected override byte[] BuildPayload()
    {
        /* build name */
        var name = System.Text.Encoding.ASCII.GetBytes(Username).ToList();
        // Length is checked only when the payload is built, so a 17-character name is accepted by
        // the constructor and fails here.
        if (name.Count > 0x10)
        {
            throw new InvalidOperationException("Username too long");
        }

        while (name.Count < 0x10)
        {
            name.Add(0x00);
        }

        var bytes = new List<byte>
        {
            0x44,
            0xFF
        };

        bytes.AddRange(name);
        bytes.Add(0x00);
        return bytes.ToArray();
    }
}
