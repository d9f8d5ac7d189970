/*
 * Wraps a float as a FLOAT-based value tagged with a type ID and a dB unit label, built from a
 * number or raw bytes.
 */
namespace Evvofen.Garrinor.I24.Types
{
    public class aesDB : FLOAT
    {
        public aesDB(float f)
        {
            Value = f;
        }

        public aesDB(byte[] data) : base(data)
        {
        }

        public const byte TypeID = 0x41;

        public const string Units = "dB";

        public static implicit operator aesDB(float f)
        {
            return new aesDB(f);
        }
    }
}
