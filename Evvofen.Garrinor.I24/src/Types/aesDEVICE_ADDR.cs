/*
 * Wraps a uint as a UDWORD-based value with its own type ID, built from a number, an implicit
 * conversion or raw bytes.
 */
namespace Evvofen.Garrinor.I24.Types
{
    public class aesDEVICE_ADDR : UDWORD
    {
        public aesDEVICE_ADDR(uint i)
        {
            Value = i;
        }

        public aesDEVICE_ADDR(byte[] data) : base(data)
        {
        }

        public static implicit operator aesDEVICE_ADDR(uint i)
        {
            return new aesDEVICE_ADDR(i);
        }

        public const byte TypeID = 0x49;
    }
}
