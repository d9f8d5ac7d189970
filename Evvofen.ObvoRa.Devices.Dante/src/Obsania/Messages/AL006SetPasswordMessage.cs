/*
 * Builds the rename-command write that carries a password as a 16-byte MD5 digest of the password
 * wrapped in fixed prefix and suffix strings. The digest is framed by two leading bytes and a
 * trailing zero, 19 bytes in total. GeneratePasswordBytes is static, so the same digest can be
 * produced without a message instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;

internal class AL006SetPasswordMessage : ObsaniaUDPMessage
{
    public string Password { get; }

    protected override Types.AccHeader Header => Types.AccHeader.ACC_HEADER_WRITE;
    protected override Types.AccCommand Command => Types.AccCommand.ACC_CMD_RENAME;
    protected override ushort PayloadSize => 0x13;

    private static readonly MD5 Md5 = MD5.Create();


    public AL006SetPasswordMessage(string password)
    {
        Password = password;
    }

    protected override byte[] BuildPayload()
    {
        var passwordBytes = GeneratePasswordBytes(Password);

        var bytes = new List<byte>
        {
            0x45, 0xFF
        };
        bytes.AddRange(passwordBytes);
        bytes.Add(0x00);
        return bytes.ToArray();
    }

    internal static byte[] GeneratePasswordBytes(string password)
    {
        // A null password is hashed as an empty string, and Encoding.ASCII turns non-ASCII
        // characters into '?'; Take(0x10) keeps the whole 16-byte MD5 digest.
        return Md5.ComputeHash(System.Text
                .Encoding
                .ASCII
                .GetBytes("SALT_PREFIX" + (password ?? string.Empty) + "SALT_SUFFIX")
            )
            .Take(0x10)
            .ToArray();
    }
}
