using System;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>This type is used to check and compare message ID values obtained through introspection and discovery actions.</summary>
    public class aesMESSAGE_ID : UWORD
    {
        /// <summary>Integer type identifier to indicate this property is an aesMESSAGE_ID.</summary>
        public new const Byte TypeID = 0x4C;

        /// <summary>
        /// Implicit casting operator.
        /// </summary>
        /// <param name="i">An ushort value used to initialize the value of this object</param>
        /// <returns>An initialized <see cref="aesMESSAGE_ID" />.</returns>        
        public static implicit operator aesMESSAGE_ID(ushort i)
        {
            // The message ID is a plain 16-bit number with no level or notation split. Two values
            // are equal only when their two bytes match.
            return new aesMESSAGE_ID(i);
        }

        /// <summary>
        /// Initializes a new aesMESSAGE_ID with the value of the specified ushort.
        /// </summary>
        /// <param name="i">The ushort value used to initialize the value of this object.</param>
        public aesMESSAGE_ID(UInt16 i)
        {
            // This is stored in UWORD's byte layout, which is what the byte array constructors
            // read back.
            Value = i;
        }

        /// <summary>
        /// Initializes a new aesMESSAGE_ID with the value represented by the first two bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this OBJECT.</param>
        public aesMESSAGE_ID(byte[] data) : base(data) { }

        /// <summary>
        /// Initializes a new aesMESSAGE_ID with the value represented by the first two bytes (starting at the index specified by offset) of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this property.</param>
        /// <param name="offset">The index at which to start (inclusively) taking the first two bytes to use as the value of this object.</param>
        public aesMESSAGE_ID(byte[] data, int offset) : base(data, offset){ }
    }
}
