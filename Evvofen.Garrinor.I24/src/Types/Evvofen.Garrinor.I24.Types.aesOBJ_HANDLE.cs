using System;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>This type is the identifier of an object on a device that needs to be acted upon by an action being taken.</summary>
    public class aesOBJ_HANDLE : UWORD
    {
        /// <summary>Integer type identifier to indicate this property is an aesOBJ_HANDLE.</summary>
        public new const Byte TypeID = 0x45;

        /// <summary>
        /// Implicit casting operator.
        /// </summary>
        /// <param name="i">An ushort value used to initialize the value of this object</param>
        /// <returns>An initialized <see cref="aesOBJ_HANDLE" />.</returns>
        public static implicit operator aesOBJ_HANDLE(ushort i)
        {
            // An object handle is stored in bytes 4 and 5 of an object address.
            return new aesOBJ_HANDLE(i);
        }

        /// <summary>
        /// Initializes a new aesOBJ_HANDLE with the value of the specified ushort.
        /// </summary>
        /// <param name="i">The ushort value used to initialize the value of this object.</param>
        public aesOBJ_HANDLE(UInt16 i)
        {
            // The value is stored in UWORD's two-byte layout.
            Value = i;
        }

        /// <summary>
        /// Initializes a new aesOBJ_HANDLE with the value represented by the first two bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this object.</param>
        public aesOBJ_HANDLE(Byte[] data) : base(data) { }
    }
}
