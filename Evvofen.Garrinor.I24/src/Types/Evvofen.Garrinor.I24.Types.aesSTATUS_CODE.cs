using System;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>This type represents reasons for action initiation delays and failures.</summary>
    public class aesSTATUS_CODE : UWORD
    {
        /// <summary>Integer type identifier to indicate this property is an aesSTATUS_CODE.</summary>
        public new const Byte TypeID = 0x4D;

        /// <summary>
        /// Implicit casting operator.
        /// </summary>
        /// <param name="i">An ushort value to initialize this object value</param>
        /// <returns>An initialized <see cref="aesSTATUS_CODE" />.</returns>
        public static implicit operator aesSTATUS_CODE(ushort i)
        {
            // A status code is a plain 16-bit number with no fields decoded here.
            return new aesSTATUS_CODE(i);
        }

        /// <summary>
        /// Initializes a new aesSTATUS_CODE with the value of the specified ushort.
        /// </summary>
        /// <param name="i">The ushort value used to initialize the value of this object.</param>
        public aesSTATUS_CODE(UInt16 i)
        {
            // The value is stored in UWORD's two-byte layout.
            Value = i;
        }

        /// <summary>
        /// Initializes a new aesSTATUS_CODE with the value represented by the first two bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this object.</param>
        public aesSTATUS_CODE(byte[] data) : base(data) { }
    }
}
