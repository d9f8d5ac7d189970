using System;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>This object represents a property. A property has a level number, notation number and property size.</summary>
    public class aesPROPERTY_ID : UWORD
    {
        /// <summary>Defines the available property sizes.</summary>
        public enum PropertySizes : int
        {
            /// <summary>The property has a data size of 1 byte.</summary>
            psOneByte = 0x00,

            /// <summary>The property has a data size of 2 bytes.</summary>
            psTwoBytes = 0x01,

            /// <summary>The property has a data size of 4 bytes.</summary>
            psFourBytes = 0x02,

            /// <summary>The property has a data size prepended to the data.</summary>
            psLengthFollows = 0x03
        }

        /// <summary>Integer type identifier to indicate this type is an aesPROPERTY_ID.</summary>
        public new const Byte TypeID = 0x4E;

        /// <summary>
        /// Gets the level of this property.
        /// </summary>
        /// <value>
        /// The level.
        /// </value>
        public UInt16 Level
        {
            // Bits 10–13 hold the level, so it ranges from 0 to 15. Value has already cleared the
            // top two size bits.
            get
            {
                return (UInt16)((Value & 0x3C00) >> 10);
            }
        }

        /// <summary>
        /// Gets the notation of this property.
        /// </summary>
        /// <value>
        /// The notation.
        /// </value>
        public UInt16 Notation
        {
            get
            {
                // The low ten bits are the notation, from 0 to 1023.
                return (UInt16)(Value & 0x03FF);
            }
        }

        /// <summary>
        /// Gets or sets the value (without the two MSB property size bits).
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public new UInt16 Value
        {
            get 
            {
                // The size bits in the high byte are cleared before decoding, so the result is the
                // level and notation only. Data[1] is the high byte because BitConverter uses
                // little-endian order.
                byte[] convert = new Byte[2] { Data[0], (byte)(Data[1] & 0x3F) };
                return BitConverter.ToUInt16(convert, 0);
            }
            set
            {
                // The size is read before Data is replaced, then put back into bits 14–15. This
                // way setting Value never changes PropertySize.
                PropertySizes tempSize = PropertySize;
                Data = BitConverter.GetBytes(value);
                // Any bits 14–15 in the incoming value are combined with the old size by OR; they
                // are not replaced.
                Data[1] |= (byte)((byte)tempSize << 6);
            }
        }

        /// <summary>
        /// Gets or sets the size of the property's data.
        /// </summary>
        /// <value>
        /// One of the pre-defined property sizes.
        /// </value>
        public PropertySizes PropertySize
        {
            get
            {
                // A data array of any length other than 2 is treated as length-follows.
                if (Data.Length == 2)
                {
                    switch ((byte)((Data[1] & 0xC0) >> 6))
                    {
                        case (0):
                            return PropertySizes.psOneByte;
                        case (1):
                            return PropertySizes.psTwoBytes;
                        case (2):
                            return PropertySizes.psFourBytes;
                        default:
                            return PropertySizes.psLengthFollows;
                    }
                }
                else
                    return PropertySizes.psLengthFollows;
            }

            set
            {
                // The size bits are cleared before the new size is set, so switching sizes cannot
                // leave stale bits behind. This needs Data to have at least two bytes.
                Data[1] &= 0x3F;
                Data[1] |= (byte)((byte)value << 6);
            }
        }

        /// <summary>
        /// Gets the length of this aesPROPERTY_ID's data.
        /// </summary>
        public int PropLength
        {
            get
            {
                // Length-follows returns 0, because the real length is carried with the data
                // itself.
                switch (this.PropertySize)
                {
                    case PropertySizes.psOneByte:
                        return 1;
                    case PropertySizes.psTwoBytes:
                        return 2;
                    case PropertySizes.psFourBytes:
                        return 4;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Gets the string format of this object.
        /// </summary>
        /// <returns>A string formatted as: &lt;level number&gt;p&lt;notation number&gt;{&lt;size&gt;}.</returns>
        public override string ToString()
        {
            // For example, level 3, notation 7, two bytes gives "3p7{1}". The number in braces is
            // the enum value, not a byte count.
            return Level + "p" + Notation + "{" + (UInt16)this.PropertySize + "}";
        }

        /// <summary>
        /// Implicit casting operator.
        /// </summary>
        /// <param name="i">An ushort value to initialize this objects value.</param>
        public static implicit operator aesPROPERTY_ID(ushort i)
        {
            return new aesPROPERTY_ID(i);
        }

        /// <summary>
        /// Implicit casting operator.
        /// </summary>
        /// <param name="s">A string to initialize this objects value, following the format &lt;level number&gt;p&lt;notation number&gt;.</param>
        public static implicit operator aesPROPERTY_ID(string s)
        {
            return new aesPROPERTY_ID(s);
        }

        /// <summary>
        /// Initializes a new aesPROPERTY_ID from a string.
        /// </summary>
        /// <param name="s">A string to initialize this objects value, following the format &lt;level number&gt;p&lt;notation number&gt;.</param>
        public aesPROPERTY_ID(string s)
        {
            this.interpretString(s);
        }

        /// <summary>
        /// Interprets a string into this object's byte array. 
        /// </summary>
        private void interpretString(string s)
        {
            // The size in braces is optional. Without it, the existing size bits are kept by the
            // Value setter, and on a new object that size is one byte (0).
            string[] parts = s.ToLower().Split('p');
            if (s.Contains("{"))
            {
                int level = Int32.Parse(parts[0]);
                // "3p7{2}" splits into "7" and "2}". The closing brace is stripped before the size
                // is parsed.
                string[] parts2 = parts[1].Split(new Char[] {'{'});
                int notation = Int32.Parse(parts2[0]);
                // The value must be set before the size. Setting Value rebuilds Data, and the
                // PropertySize setter needs Data to exist.
                this.Value = (ushort)((level * 1024) + notation);
                byte sizeType = Byte.Parse(parts2[1].Replace("}", ""));
                // The size number is cast without a range check. Values above 3 shift past bit 7
                // and are cut off.
                this.PropertySize = (PropertySizes)sizeType;
            }
            else
            {
                int level = Int32.Parse(parts[0]);
                int notation = Int32.Parse(parts[1]);
                this.Value = (ushort)((level * 1024) + notation);
            }
        }

        /// <summary>
        /// Initializes a new aesPROPERTY_ID from a string, with a specified property size.
        /// </summary>
        /// <param name="s">A string to initialize this objects value, following the format &lt;level number&gt;p&lt;notation number&gt;.</param>
        /// <param name="propSize">The size of the data represented by this ID.</param>
        public aesPROPERTY_ID(string s, PropertySizes propSize)
        {
            this.interpretString(s);
            // The size is set after parsing, so it overrides any size written in braces in the
            // string.
            this.PropertySize = propSize;
        }

        /// <summary>
        /// Initializes a new aesPROPERTY_ID from a string, with a specified property size.
        /// </summary>
        /// <param name="s">A string to initialize this objects value, following the format &lt;level number&gt;p&lt;notation number&gt;.</param>
        public aesPROPERTY_ID(string s, int datalength)
        {
            this.interpretString(s);
            this.PropertySize = GetPropertySizeFromDataLength(datalength);
        }

        /// <summary>
        /// Get the property size based on a data length.
        /// </summary>
        /// <param name="dataLength">Data length.</param>
        private PropertySizes GetPropertySizeFromDataLength(int dataLength)
        {
            // Only the lengths 1, 2 and 4 have fixed sizes. Every other length, including 0 and 8,
            // maps to length-follows.
            if(dataLength == 1)
            {
                return PropertySizes.psOneByte;
            }
            else if(dataLength == 2)
            {
                return PropertySizes.psTwoBytes;
            }
            else if(dataLength == 4)
            {
                return PropertySizes.psFourBytes;
            }
            else
            {
                // Any length other than 1, 2 or 4 falls here.
                return PropertySizes.psLengthFollows;
            }
        }

        /// <summary>
        /// Initializes a new aesPROPERTY_ID with the value of the specified ushort.
        /// </summary>
        /// <param name="i">The ushort value used to initialize the value of this object.</param>
        public aesPROPERTY_ID(UInt16 i)
        {
            this.Value = i;
        }

        /// <summary>
        /// Initializes a new aesPROPERTY_ID with the specified notation value and size enumeration.
        /// </summary>
        /// <param name="i">The notation value of this property.</param>
        /// <param name="propSize">The size of this property.</param>
        public aesPROPERTY_ID(UInt16 i, PropertySizes propSize) 
        {
            // The value is set first, because the PropertySize setter writes into the Data array
            // that the Value setter creates.
            Value = i;
            PropertySize = propSize;
        }

        /// <summary>
        /// Initializes a new aesPROPERTY_ID with the value represented by the first two bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this object.</param>
        public aesPROPERTY_ID(byte[] data) : base(data)
        {
            // Value already returns the level and notation without the size bits. Writing it back
            // re-applies the size taken from the incoming bytes.
            Value &= 0x3FFF; // Strip off size
            // The size is read from the caller's array, so that array needs at least two bytes.
            PropertySize = (PropertySizes)((data[1] & 0xC0) >> 6); // Get size
        }
    }
}
