/*
 * Wraps fixed-width integers and zero-terminated text as I24DataType values whose raw bytes live
 * in Data. Each type has a numeric TypeID and a DataLength, and converts between Data and a .NET
 * value in its sealed Value property. Implicit conversions let callers pass plain numbers or
 * strings where a wrapper is expected. Most widths go through BitConverter and so use the host's
 * byte order, while SBYTE, SLWORD, ULWORD and STRING assemble their bytes by hand.
 */
using System;
using System.Text;

namespace Evvofen.Garrinor.I24.Types {
    public class SBYTE : I24DataType<sbyte> {
        /// <summary>
        /// The method classes pass a type's TypeID to addSendParameter and addReplyParameter to
        /// name that parameter's type, as with UBYTE.TypeID and UWORD.TypeID.
        /// </summary>
        public const byte TypeID = 6;
        public const int DataLength = 1;

        public sealed override sbyte Value {
            get {
                // Widens the byte to an Int16 with b[0] as the low byte on a little-endian host.
                // If bit 7 is set, masking changes the byte, so bit 7 is restored and the high
                // byte filled with 0xff. Example: 0xFE gives {0xFE, 0xFF}, which reads as Int16 -2
                // and so sbyte -2, while 0x05 gives 5.
                byte[] b = new byte[2] { (byte)(Data[0] & 0x7f), 0 };
                if (b[0] != Data[0]) {
                    b[0] = (byte)(b[0] | 0x80);
                    b[1] = 0xff;
                }
                return (sbyte)BitConverter.ToInt16(b, 0);
            }
            set {
                // The cast keeps the two's-complement bit pattern, so -2 is stored as 0xFE.
                this.Data = new byte[] { (byte)value };
            }
        }

        public override string ToString() {
            return this.Value.ToString();
        }
        
        public static implicit operator SBYTE(sbyte b) {
            return new SBYTE(b);
        }

        protected SBYTE() : base() { }

        public SBYTE(sbyte b) : this() {
            Value = b;
        }

        public SBYTE(byte[] data) : base(data) { }
    }

    public class SDWORD : I24DataType<int> {
        public const byte TypeID = 9;
        public const int DataLength = 4;
        public sealed override int Value {
            get {
                return BitConverter.ToInt32(Data, 0);
            }
            set {
                Data = BitConverter.GetBytes(value);
            }
        }

        public override string ToString() {
            return this.Value.ToString();
        }

        public static implicit operator SDWORD(Int32 i) {
            return new SDWORD(i);
        }

        protected SDWORD() : base() { }

        public SDWORD(Int32 i) : this() {
            Value = i;
        }

        public SDWORD(byte[] data) : base(data) {}
    }

    public class SLWORD : I24DataType<Int32> {
        public const byte TypeID = 8;
        public const int DataLength = 3;

        public sealed override Int32 Value {
            get {
                // Sign-extends 24 bits to 32. Bit 23 is masked off and compared, and when it was
                // set it is restored and the top byte becomes 0xff. Example: {0xFF, 0xFF, 0xFF}
                // reads as -1 and {0x00, 0x00, 0x80} as -8388608.
                byte[] b = new byte[4];
                b[0] = Data[0];
                b[1] = Data[1];
                b[2] = (byte)(Data[2] & 0x7f);
                b[3] = 0x00;
                if (b[2] != Data[2]) {
                    b[3] = 0xff;
                    b[2] = (byte)(b[2] | 0x80);
                }
                return BitConverter.ToInt32(b, 0);
            }
            set {
                // Only the low three bytes of the Int32 are kept, so values outside
                // -8388608..8388607 lose their high bits.
                byte[] b = BitConverter.GetBytes(value);
                Data = new byte[3];
                Data[0] = b[0];
                Data[1] = b[1];
                Data[2] = b[2];
            }
        }

        public override string ToString() {
            return this.Value.ToString();
        }

        public static implicit operator SLWORD(Int32 i) {
            return new SLWORD(i);
        }

        protected SLWORD() : base() { }

        public SLWORD(Int32 i) : this() {
            Value = i;
        }

        public SLWORD(byte[] data) : base(data) {}
    }

    public class SQWORD : I24DataType<Int64> {
        public const byte TypeID = 10;
        public const int DataLength = 8;

        public sealed override Int64 Value {
            get {
                return BitConverter.ToInt64(Data, 0);
            }
            set {
                Data = BitConverter.GetBytes(value);
            }
        }

        public override string ToString() {
            return this.Value.ToString();
        }

        public static implicit operator SQWORD(Int64 i) {
            return new SQWORD(i);
        }
        
        public SQWORD(Int64 i) {
            Value = i;
        }

        public SQWORD(byte[] data) : base(data) { }
    }
     
    public class STRING : I24DataType<string> {
        public const byte TypeID = 14;
        public const int DataLength = 0;

        /// <summary>
        /// When set, the string always takes this many bytes; when null, the size follows the text.
        /// </summary>
        private int? fixedstringlength = null;
    
        public sealed override string Value {
            get {
                // Reads one char per byte and stops at the first zero. Bytes after the terminator
                // are ignored, and data with no zero is read to its end.
                string s = "";
                foreach (Byte b in Data) {
                    if (b == 0)
                        break;
                    s += ((char)b).ToString();
                }
                return s;
            }
            set {
                // Without a fixed size the buffer is the text plus one terminator, so "ab" becomes
                // {0x61, 0x62, 0x00}. With a fixed size n the text is padded with spaces to n
                // characters. The last byte is then overwritten with zero, so at most n - 1
                // characters survive.
                this.Data = new byte[this.fixedstringlength ?? value.Length + 1];

                if (this.fixedstringlength != null) {
                    value = value.PadRight(fixedstringlength.Value);
                }

                for (int i = 0; i < value.Length; i++) {
                    // Each char is cast to byte, keeping only its low eight bits.
                    Data[i] = (byte)value[i];
                }
                Data[this.Data.Length - 1] = 0x00;
            }
        }

        /// <summary>
        /// Counts the terminator or padding too; i24DigitalMicStationStatus writes this as the name
        /// length.
        /// </summary>
        public int ByteLength {
            get {
                return this.Data.Length;
            }
        }
                
        public override string ToString() {
            return this.Value;
        }

        /// <summary>
        /// A null STRING converts to a null string instead of throwing.
        /// </summary>
        public static implicit operator String(STRING b) {
            if (b == null)
                return null;
            return b.Value;
        }

        public static implicit operator STRING(string s) {
            return new STRING(s);
        }
    
        public STRING(string s) {
            this.Value = s;
        }

        public STRING(string s, int fixedsize) {
            // The size must be set before Value because the Value setter reads it to size the
            // buffer.
            this.fixedstringlength = fixedsize;
            this.Value = s;
        }
        
        public STRING(byte[] data) : base(data) {}
    }
     
    public class SWORD : I24DataType<Int16> {
        public const byte TypeID = 7;
        public const int DataLength = 2;

        public sealed override Int16 Value {
            get {
                return BitConverter.ToInt16(Data, 0);
            }
            set {
                Data = BitConverter.GetBytes(value);
            }
        }

        public override string ToString() {
            return this.Value.ToString();
        }
    
        public static implicit operator SWORD(Int16 i) {
            return new SWORD(i);
        }

        protected SWORD() : base() { }
    
        public SWORD(Int16 i) : this() {
            Value = i;
        }
        
        public SWORD(byte[] data) : base(data) {}
    }

    public class UBYTE : I24DataType<Byte> {
        public const byte TypeID = 1;
        public const int DataLength = 1;
    
        public UBYTE(Byte b) {
            Value = b;
        }

        public UBYTE(byte[] data) : base(data) {}

        protected UBYTE() : base() { }

        public sealed override Byte Value {
            get {
                return Data[0];
            }
            set {
                this.Data = new byte[] { value };
            }
        }

        public static implicit operator UBYTE(Byte b) {
            return new UBYTE(b);
        }
        public static implicit operator Byte(UBYTE b) {
            return b.Value;
        }

        public override string ToString() {
            return this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class UDWORD : I24DataType<UInt32> {
        public const byte TypeID = 4;
        public const int DataLength = 4;

        public sealed override UInt32 Value {
            get {
                return BitConverter.ToUInt32(Data, 0);
            }
            set {
                Data = BitConverter.GetBytes(value);
            }
        }

        public override string ToString() {
            return this.Value.ToString();
        }
    
        public static implicit operator UDWORD(UInt32 i) {
            return new UDWORD(i);
        }

        protected UDWORD() : base() { }
    
        public UDWORD(UInt32 i) : this() {
            Value = i;
        }
        
        public UDWORD(byte[] data) : base(data) {}
    }

    public class ULWORD : I24DataType<UInt32> {
        public const byte TypeID = 3;
        public const int DataLength = 3;
        public sealed override UInt32 Value {
            get {
                // The three stored bytes become the upper three bytes of a little-endian UInt32
                // whose lowest byte is zero. So {0x01, 0x00, 0x00} reads as 256, and every result
                // is a multiple of 256.
                byte[] val = new byte[4] { 0, Data[0], Data[1], Data[2] };
                return BitConverter.ToUInt32(val, 0);
            }
            set {
                // Keeps bytes 1-3 of the value and drops byte 0, matching the getter. So
                // 0x00012345 is stored as {0x23, 0x01, 0x00} and reads back as 0x00012300.
                var val = BitConverter.GetBytes(value);
                Data = new byte[3];
                Data[0] = val[1];
                Data[1] = val[2];
                Data[2] = val[3];
            }
        }

        public override string ToString() {
            return this.Value.ToString();
        }

        public static implicit operator ULWORD(UInt32 i) {
            return new ULWORD(i);
        }

        protected ULWORD() : base() { }

        public ULWORD(UInt32 i) : this() {
            Value = i;
        }

        public ULWORD(byte[] data) : base(data) {}
    }

    public class UQWORD : I24DataType<UInt64> {
        public const byte TypeID = 5;
        public const int DataLength = 8;

        public sealed override UInt64 Value {
            get {
                return BitConverter.ToUInt64(Data, 0);
            }
            set {
                Data = BitConverter.GetBytes(value);
            }
        }

        public override string ToString() {
            return this.Value.ToString();
        }

        public static implicit operator UQWORD(UInt64 i) {
            return new UQWORD(i);
        }

        protected UQWORD() : base() { }

        public UQWORD(UInt64 i) : this() {
            Value = i;
        }

        public UQWORD(byte[] data) : base(data) {}
    }

    public class UWORD : I24DataType<UInt16> {
        public const byte TypeID = 2;
        public const int DataLength = 2;
    
        public UWORD(UInt16 i) {
            Value = i;
        }

        public UWORD(byte[] data) : base(data) {}
        protected UWORD(byte[] data, int offset) : base(data, offset, 2) { }

        protected UWORD() : base() { }

        public sealed override UInt16 Value {
            get {
                return BitConverter.ToUInt16(Data, 0);
            }
            set {
                Data = BitConverter.GetBytes(value);
            }
        }
    
        public static implicit operator UWORD(UInt16 i) {
            return new UWORD(i);
        }
    
        public static implicit operator UInt16(UWORD i) {
            return i.Value;
        }

        public override string ToString() {
            // Uses the current culture, while UBYTE formats with the invariant culture.
            return this.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
