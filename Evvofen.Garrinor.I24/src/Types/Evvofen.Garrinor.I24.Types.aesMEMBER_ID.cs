using System;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>This object represents a Member ID base value.</summary>
    public class aesMEMBER_ID : UWORD
    {
        /// <summary>Integer type identifier to indicate this type is an aesMEMBER_ID.</summary>
        public new const Byte TypeID = 0x4B;

        /// <summary>
        /// Implicit casting operator.
        /// </summary>
        /// <param name="i">An ushort value used to initialize the value of this object</param>
        /// <returns>An initialized <see cref="aesMEMBER_ID" />.</returns>
        public static implicit operator aesMEMBER_ID(ushort i) 
        {
            // A plain ushort is stored unchanged; it is not split into a level and a notation
            // here.
            return new aesMEMBER_ID(i);
        }

        /// <summary>
        /// This goes through the string form, so the property size bits are dropped; only the level
        /// and the notation carry over.
        /// </summary>
        public static explicit operator aesMEMBER_ID(aesPROPERTY_ID i)
        {
            // Level 2 and notation 5 give the text "2p5", which the string constructor stores as 2
            // * 1024 + 5 = 2053.
            return new aesMEMBER_ID(i.Level + "p" + i.Notation);
        }

        /// <summary>
        /// Initializes a new aesMEMBER_ID with the value of the specified ushort.
        /// </summary>
        /// <param name="i">The ushort value used to initialize the value of this object.</param>
        public aesMEMBER_ID(UInt16 i)
        {
            Value = i;
        }

        /// <summary>
        /// Initializes a new aesMEMBER_ID using a string.
        /// </summary>
        /// <param name="s">The string used to initialize the value of this object.</param>
        public aesMEMBER_ID(string s)
        {
            this.interpretString(s);
        }

        /// <summary>
        /// Interprets a string into this object's byte array. 
        /// </summary>
        /// <param name="s">A string whose format is &lt;level number&gt;p &lt;notation number&gt;.</param>
        private void interpretString(string s)
        {
            // The text is split on 'p' or 'm', so "3p7" and "3m7" give the same value. A string
            // with no separator gives a one-element array, and reading parts[1] then throws
            // IndexOutOfRangeException.
            string[] parts = s.ToLower().Split('p','m');
            Int32 level = Int32.Parse(parts[0]);
            Int32 notation = Int32.Parse(parts[1]);
            // The level sits at 1024 times its number, above the ten notation bits. For example,
            // "3p7" gives 3 * 1024 + 7 = 3079. A notation of 1024 or more spills into the level,
            // and any result above 65535 is truncated by the cast.
            Value = (UInt16)((level * 1024) + notation);
        }

        /// <summary>
        /// Initializes a new aesMEMBER_ID with the value represented by the first two bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this object.</param>
        public aesMEMBER_ID(Byte[] data) : base(data) { }
    }
}
