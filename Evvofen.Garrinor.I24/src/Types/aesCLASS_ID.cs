/*
 * Wraps a ushort as a UWORD-based value with its own type ID, built from a number or raw bytes.
 */
namespace Evvofen.Garrinor.I24.Types
{
    public class aesCLASS_ID : UWORD
    {
        public aesCLASS_ID(ushort i)
        {
            Value = i;
        }

        public aesCLASS_ID(byte[] data) : base(data)
        {
        }

        public static implicit operator aesCLASS_ID(ushort i)
        {
            return new aesCLASS_ID(i);
        }

        public const byte TypeID = 0x44;
    }
}
