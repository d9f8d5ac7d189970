using System;
using System.Linq;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>This object represents a method run ID value. Methods are operations initiated on other network objects.</summary>
    public class aesMETHOD_ID : UWORD
    {
        /// <summary>The integer type identifier that references an aesMETHOD_ID.</summary>
        public new const Byte TypeID = 0x4F; // aesMETHOD_ID denotes a method ID.

        /// <summary>
        /// Implicit casting operator.
        /// </summary>
        /// <param name="s">A formatted string that is interpreted as a method identifier</param>
        /// <returns>An initialized <see cref="aesMETHOD_ID" />.</returns>        
        public static implicit operator aesMETHOD_ID(string s)
        {
            // The string must contain an 'm'. Parsing errors from Int32.Parse, such as a
            // FormatException, reach the caller through this implicit cast.
            return new aesMETHOD_ID(s);
        }

        /// <summary>
        /// Implicit casting operator to cast from ushort into this type.
        /// </summary>
        /// <returns>An initialized <see cref="aesMETHOD_ID" />.</returns>
        public static implicit operator aesMETHOD_ID(ushort i)
        {
            return new aesMETHOD_ID(i);
        }

        /// <summary>
        /// Obtains the properly-formatted string of this object's ushort value.
        /// </summary>
        /// <returns>A string formatted as: &lt;level number&gt;m&lt;notation number&gt;.</returns>
        public override string ToString()
        {
            // For example, 0x8C07 masks to 0x0C07 = 3079, so the level is 3079 / 1024 = 3 and the
            // notation is 3079 % 1024 = 7, and the text is "3m7". Bit 15 never appears in the
            // text, so parsing this text back gives a value without it.
            int level = (Value & 0x7FFF) / 1024; // Mask off command bit, then get the level due the the 5 upper bits.
            int notation = (Value & 0x7FFF) % 1024; // Mask off command bit, then get the notation from the lower 10 bits.
            return level +"m"+ notation;
        }

        /// <summary>
        /// Initializes a new aesMETHOD_ID using a string.
        /// </summary>
        /// <param name="s">The string to initialize the value of this object, must be of form &lt;level number&gt;m&lt;notation number&gt;.</param>
        public aesMETHOD_ID(string s)
        {
            // Only 'm' separates here. A string written with 'p' fails to parse, unlike
            // aesMEMBER_ID, which accepts either letter.
            string[] parts = s.ToLower().Split('m');
            Int32 level = Int32.Parse(parts[0]);
            Int32 notation = Int32.Parse(parts[1]);
            // Level 3 and notation 7 give 3 * 1024 + 7 = 3079. The cast truncates if level * 1024
            // + notation exceeds 65535.
            this.Value = (UInt16)((level * 1024) + notation);
        }

        /// <summary>
        /// Gets or sets the String Value of this aesMETHOD_ID.
        /// </summary>
        public string StringValue
        {
            get { return this.ToString(); }
            set {
                // Parsing is done on a temporary object, so an exception leaves this object's
                // value unchanged.
                aesMETHOD_ID mid = new aesMETHOD_ID(value);
                this.Value = mid.Value;
            }
        }

        /// <summary>
        /// Initializes a new aesMETHOD_ID with the value of the specified ushort.
        /// </summary>
        /// <param name="i">The ushort value used to initialize the value of this object.</param>
        public aesMETHOD_ID(UInt16 i)
        {
            Value = i;
        }

        /// <summary>
        /// Initializes a new aesMETHOD_ID with the value represented by the first two bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this object.</param>
        public aesMETHOD_ID(Byte[] data) : base(data) { }

        /// <summary>
        /// Initializes a new aesMETHOD_ID with the value represented by the first two bytes (starting at the index specified by offset) of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this property.</param>
        /// <param name="offset">The index at which to start (inclusively) taking the first two bytes to use as the value of this object.</param>
        public aesMETHOD_ID(Byte[] data, int offset) : base(data, offset){ }
    }
}
