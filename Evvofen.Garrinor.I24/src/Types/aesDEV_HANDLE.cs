/*
 * Wraps a ushort as a UWORD-based value with its own type ID, built from a number, an implicit
 * conversion or raw bytes.
 */
namespace Evvofen.Garrinor.I24.Types
{
    public class aesDEV_HANDLE : UWORD
    {
        public aesDEV_HANDLE(ushort i)
        {
            Value = i;
        }

        public aesDEV_HANDLE(byte[] data) : base(data)
        {
        }

        public static implicit operator aesDEV_HANDLE(ushort i)
        {
            return new aesDEV_HANDLE(i);
        }

        public const byte TypeID = 0x46;
    }
}
