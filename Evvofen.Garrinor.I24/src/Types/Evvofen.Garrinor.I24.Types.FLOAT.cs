using System;
using System.Globalization;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>
    /// C# implementation of I24 Float (float) type.
    /// </summary>
    public class FLOAT : I24DataType<float>
    {
        /// <summary>Integer type identifier to indicate this property is a FLOAT.</summary>
        public const Byte TypeID = 11;

        /// <summary>The length of the FLOAT object's byte array.</summary>
        public new const int DataLength = 4;

        /// <summary>
        /// Gets or sets the value of this FLOAT.
        /// </summary>
        public sealed override Single Value
        {
            get 
            {
                // Only the first four bytes are read. Subclasses such as aesHERTZ share this
                // layout.
                return BitConverter.ToSingle(Data,0);
            }
            set
            {
                Data = BitConverter.GetBytes(value);
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The text uses the current culture, so the decimal separator depends on the machine's
            // settings.
            return Value.ToString(CultureInfo.CurrentCulture); 
        }

        /// <summary>
        /// Implicit cast to FLOAT.
        /// </summary>
        /// <param name="f">The float to convert to a FLOAT.</param>
        /// <returns>A new FLOAT whose value is the result of converting to an I24 float from the supplied input.</returns>
        public static implicit operator FLOAT(float f)
        {
            return new FLOAT(f);
        }

        /// <summary>
        /// Protected constructor to enable creation of FLOAT from the base class structure (FLOAT has a sealed, explicit value setter.
        /// </summary>
        protected FLOAT()
        {

        }
        /// <summary>
        /// Initializes a new FLOAT with the specified number as its value.
        /// </summary>
        /// <param name="f">The floating point value that will determine the value of this object.</param>
        public FLOAT(float f)
        {
            // The value is stored as four bytes from BitConverter in native byte order.
            Value = f;
        }

        /// <summary>
        /// Initializes a new FLOAT with the value represented by the first four bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this object.</param>
        public FLOAT(Byte[] data) : base(data) { }
    }
}
