using System;
using System.Linq;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>This type represents a floating-point value with units of Hertz.</summary>
    public sealed class aesHERTZ : FLOAT
    {
        /// <summary>Integer type identifier to indicate this property is an aesHERTZ.</summary>
        public const Byte TypeID = 0x42;

        /// <summary>The units of the value contained in this data object.</summary>
        public const string Units = "Hz";

        /// <summary>
        /// Implicit casting operator to cast from float into this type.
        /// </summary>
        /// <param name="f">The float value.</param>
        /// <returns>A new <see cref="aesHERTZ"/> whose value contains the supplied number.</returns>
        public static implicit operator aesHERTZ(float f)
        {
            // The four bytes come from BitConverter in the FLOAT setter, so they are in the
            // machine's native byte order, which is little-endian on .NET Framework.
            return new aesHERTZ(f);
        }

        /// <summary>
        /// Initializes a new aesHERTZ with the specified number as its value.
        /// </summary>
        /// <param name="f">The floating point value that will determine the value of this object.</param>
        public aesHERTZ(float f) { Value = f; }

        /// <summary>
        /// Initializes a new aesHERTZ with the value represented by the first four bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this property.</param>
        public aesHERTZ(Byte[] data) : base(data) { }
    }
}
