using System;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>This type is the identifier of the network instance of a device on which an action is being taken.</summary>
    public class aesNET_HANDLE : UWORD
    {
        /// <summary>Integer type identifier to indicate this property is an aesNET_HANDLE.</summary>
        public new const Byte TypeID = 0x47;

        /// <summary>
        /// Implicit casting operator.
        /// </summary>
        /// <param name="i">An ushort value used to initialize the value of this object</param>
        /// <returns>An initialized <see cref="aesNET_HANDLE" />.</returns>
        public static implicit operator aesNET_HANDLE(ushort i)
        {
            // A handle is an opaque 16-bit number. It is also what the object address stores in
            // its bytes 0 and 1.
            return new aesNET_HANDLE(i);
        }

        /// <summary>
        /// Initializes a new aesNET_HANDLE with the value of the specified ushort.
        /// </summary>
        /// <param name="i">The ushort value used to initialize the value of this object.</param>
        public aesNET_HANDLE(UInt16 i)
        {
            // The value is stored in UWORD's two-byte layout.
            Value = i;
        }

        /// <summary>
        /// Initializes a new aesNET_HANDLE with the value represented by the first two bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this object.</param>
        public aesNET_HANDLE(Byte[] data) : base(data) { }
    }
}
