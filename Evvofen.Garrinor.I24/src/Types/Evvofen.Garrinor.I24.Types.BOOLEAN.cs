using System;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>
    /// C# implementation of I24 Boolean (bool) type.
    /// </summary>
    public class BOOLEAN : I24DataType<bool>
    {
        /// <summary>Integer type identifier to indicate this property is a BOOLEAN.</summary>
        public const Byte TypeID = 13;

        /// <summary>The length of the BOOLEAN object's byte array.</summary>
        public new const int DataLength = 1;

        /// <summary>
        /// Gets or sets the value of this BOOLEAN.
        /// </summary>
        public sealed override bool Value
        {
            get
            {
                // Any nonzero byte reads as true, not just 1.
                return (Data[0] != 0);
            }
            set
            {
                // Every set writes a fresh one-byte array holding exactly 0 or 1.
                Data = new byte[1];
                if (value == true)
                    Data[0] = 1;
                else
                    Data[0] = 0;
            }
        }

        /// <summary>
        /// Implicit cast to bool.
        /// </summary>
        /// <param name="b">The BOOLEAN to cast to bool.</param>
        /// <returns>The value of the input, in native bool format.</returns>
        public static implicit operator bool(BOOLEAN b)
        {
            // A null reference converts to false instead of throwing.
            return (b != null && b.Value); 
        }

        /// <summary>
        /// Implicit cast to BOOLEAN.
        /// </summary>
        /// <param name="b">A native bool value</param>
        /// <returns>A new BOOLEAN with the value set to the supplied input.</returns>
        public static implicit operator BOOLEAN(bool b)
        {
            return new BOOLEAN(b);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // This returns "True" or "False" from bool.ToString.
            return this.Value.ToString(); 
        }

        /// <summary>
        /// Initializes a new BOOLEAN.
        /// </summary>
        public BOOLEAN(bool b)
        {
            this.Value = b;
        }

        /// <summary>
        /// Initializes a new BOOLEAN with the value of the first byte of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this BOOLEAN.</param>
        public BOOLEAN(Byte[] data) : base(data) { }
    }
}
