using System;
using System.Globalization;
using System.Linq;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>
    /// C# implementation of I24 Double (double) type.
    /// </summary>
    public class DOUBLE : I24DataType<double>
    {
        /// <summary>Integer type identifier to indicate this property is a DOUBLE.</summary>
        public const Byte TypeID = 12;

        /// <summary>The length of the DOUBLE object's byte array.</summary>
        public new const int DataLength = 8;

        /// <summary>
        /// Gets or sets the value of this DOUBLE.
        /// </summary>
        public sealed override double Value
        {
            get
            {
                // Only the first eight bytes are read. The layout is the native byte order of
                // BitConverter.
                return BitConverter.ToDouble(Data, 0);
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
            // The text uses the current culture, so the decimal separator can be ',' on some
            // machines. Parse it with the same culture.
            return Value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Implicit cast to DOUBLE.
        /// </summary>
        /// <param name="d">The double to convert to a DOUBLE.</param>
        /// <returns>A new DOUBLE whose value is the result of converting to an I24 double from the supplied input.</returns>
        public static implicit operator DOUBLE(double d)
        {
            return new DOUBLE(d);
        }

        /// <summary>
        /// Protected constructor to enable creation of DOUBLE from the base class structure (DOUBLE has a sealed, explicit value setter.
        /// </summary>
        protected DOUBLE() { }

        /// <summary>
        /// Initializes a new DOUBLE with the specified number as its value.
        /// </summary>
        /// <param name="d">The floating point value that will determine the value of this object.</param>
        public DOUBLE(double d)
        {
            // The value is stored as eight bytes in BitConverter's byte order.
            this.Value = d;
        }

        /// <summary>
        /// Initializes a new DOUBLE with the value represented by the first eight bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this object.</param>
        public DOUBLE(Byte[] data) : base(data) { }
    }
}
