using System;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>This type  represents a data type that contains the ASCII bytes of an GarriNor string.</summary>
    public class aesSTRING : I24DataType<string>
    {
        /// <summary>Integer type identifier to indicate this type is an aesSTRING.</summary>
        public new const Byte TypeID = 0x43;

        /// <summary>The length of the aesSTRING object's byte array.</summary>
        public new const int DataLength = 256;

        /// <summary>
        /// Gets or sets the value of this aesSTRING.
        /// </summary>
        public sealed override String Value
        {
            // Reading stops at the first zero byte, and each byte becomes one character (Latin-1
            // style). An array with no zero byte is read all the way to its end.
            get
            {
                String result = "";
                foreach (var b in Data)
                {
                    if (b == 0) break;
                    result += ((Char)b).ToString();
                }
                return result;
            }
            set 
            {
                // Every set makes a new 256-byte buffer, and the new array already starts as all
                // zeros.
                Data = new byte[DataLength];
                for (int i = 0; i < Data.Length - 1; i++)
                {
                    Data[i] = 0;
                }
                if(value != null)
                {
                    // Each character is cut to its low byte. A string longer than 256 characters
                    // throws IndexOutOfRangeException, and a string of exactly 256 characters
                    // leaves no zero terminator.
                    for (int i = 0; i < value.Length; i++)
                    {
                        Data[i] = (byte)value[i];
                    }
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// Implicit cast to object.
        /// </summary>
        /// <param name="s">The string used to initialize this object.</param>
        /// <returns>An initialized aesSTRING<see cref="aesSTRING" />.</returns>
        public static implicit operator aesSTRING(String s)
        {
            return new aesSTRING(s);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="aesSTRING"/> class.
        /// </summary>
        /// <param name="s">The string used to initialize this object.</param>
        public aesSTRING(String s)
        {
            // A null string gives an all-zero buffer, which reads back as "".
            Value = s;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="aesSTRING"/> class.
        /// </summary>
        /// <param name="data">The byte array holding the value of this object.</param>
        public aesSTRING(Byte[] data) : base(data) { }
    }
}
