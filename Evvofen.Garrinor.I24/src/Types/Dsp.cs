/*
 * Defines the wire-encoded numeric types for DSP quantities: gain, rate, frequency, ratio, scale,
 * voltage and time. Each subclasses a raw integer or double type and adds a TypeID constant, and
 * some add a Units string. Most also declare a Value property that hides the base Value and
 * converts between engineering units and the stored raw number. Reads go from raw to scaled
 * through a cast to the base type. Writes scale and then cast, and the cast truncates, rounds or
 * clamps depending on the type. A double or int constructor encodes a number, a byte[] constructor
 * leaves decoding to the base class, and most types add implicit conversions so plain numbers can
 * be assigned.
 */
using System;

namespace Evvofen.Garrinor.I24.Types {
    /// <summary>
    /// Gain stored in half-dB steps, offset by 200. Byte 200 is 0 dB, 0 is -100 dB, and 255 is
    /// +27.5 dB.
    /// </summary>
    public class evvofenDB1 : UBYTE {
        /// <summary>
        /// Type code, used the way UBYTE.TypeID is passed to addSendParameter when a parameter
        /// layout names its type.
        /// </summary>
        public const byte TypeID = 131;
        public const string Units = "dB";

        /// <summary>
        /// Hides the inherited byte Value. Code that reaches this object through UBYTE sees the raw
        /// byte instead.
        /// </summary>
        public double Value {
            get {
                // The cast to UBYTE is required to reach the hidden base Value; without it
                // this.Value would call this getter again without end. Example: raw 190 gives 190
                // - 200 = -10, then -10 / 2 = -5 dB.
                double v = ((UBYTE)this).Value - 200;
                v /= 2.0d;
                return v;
            }
            // The cast to byte truncates fractions toward zero. Out-of-range values wrap, since
            // the default unchecked context applies.
            set {
                // Reverses the getter: -5 dB gives -10, then 190. An input of 0.3 dB gives 200.6,
                // which is stored as 200 and reads back as 0 dB.
                double v = value;
                v *= 2.0;
                v += 200;
                ((UBYTE)this).Value = (byte)v;
            }
        }

        /// <summary>
        /// Encodes through the double constructor, so assigning -6.0 to an evvofenDB1 stores raw
        /// 188.
        /// </summary>
        public static implicit operator evvofenDB1(double d) {
            return new evvofenDB1(d);
        }

        /// <summary>
        /// Goes through the hiding Value, so the result is dB rather than the raw byte.
        /// </summary>
        public static implicit operator double(evvofenDB1 d) {
            return d.Value;
        }

        /// <summary>
        /// The base parameterless constructor runs first, then d is encoded through the setter.
        /// </summary>
        public evvofenDB1(double d) {
            this.Value = d;
        }

        /// <summary>
        /// The raw byte is taken from data by the base class, and Value only interprets it when
        /// read.
        /// </summary>
        public evvofenDB1(byte[] data) : base(data) {}
    }

    /// <summary>
    /// Signed gain in 1/128 dB steps. The range runs from -256 dB to just under +256 dB.
    /// </summary>
    public class evvofenDB2 : SWORD {
        public const byte TypeID = 132;
        public const string Units = "dB";

        public double Value {
            get {
                // Example: raw -768 divided by 128 gives -6 dB.
                double v = ((SWORD)this).Value;
                v /= 128.0d;
                return v;
            }
            set {
                // The Int16 cast truncates toward zero: -6.01 dB gives -769.28, which is stored as
                // -769.
                double v = value;
                v *= 128.0d;
                ((SWORD)this).Value = (Int16)v;
            }
        }

        public static implicit operator evvofenDB2(double d) {
            return new evvofenDB2(d);
        }

        public evvofenDB2(double d) {
            this.Value = d;
        }

        public evvofenDB2(byte[] data) : base(data) {}
    }
    /// <summary>
    /// Rate in 1/256 dB per second steps.
    /// </summary>
    public class evvofenDB_RATE : SWORD {
        public const byte TypeID = 135;
        public const string Units = "dB/sec";

        /// <summary>
        /// Example: raw 512 gives 2 dB/sec. The 16-bit signed range spans -128 to just under +128
        /// dB/sec.
        /// </summary>
        public double Value {
            get {
                double v = ((SWORD)this).Value;
                v /= 256.0d;
                return v;
            }
            set {
                // Example: 1.5 dB/sec times 256 gives raw 384. Fractions below one step are
                // truncated.
                double v = value;
                v *= 256.0d;
                ((SWORD)this).Value = (Int16)v;
            }
        }

        public static implicit operator evvofenDB_RATE(double d) {
            return new evvofenDB_RATE(d);
        }

        public evvofenDB_RATE(double d) {
            this.Value = d;
        }

        public evvofenDB_RATE(byte[] data) : base(data) {}
    }
    /// <summary>
    /// Log-scaled frequency, 80 steps per decade, with byte 144 at 1 kHz. Byte 224 is 10 kHz and
    /// byte 64 is 100 Hz.
    /// </summary>
    public class evvofenDECADE1 : UBYTE {
        public const byte TypeID = 141;
        public const string Units = "Frequency (in decades)";

        public double Value {
            get {
                // Example: raw 184 gives 40 steps above 1 kHz, which is half a decade, so 10^0.5 ×
                // 1000 ≈ 3162 Hz. Raw 0 reads about 15.85 Hz and raw 255 about 24.4 kHz.
                double v = ((UBYTE)this).Value;
                v -= 144;
                v /= 80;
                v = Math.Pow(10, v);
                v *= 1000;
                return v;
            }
            // Zero or negative input gives -infinity or NaN from Log10, and the byte cast of that
            // result is undefined.
            set {
                // Example: 2000 Hz gives 2, then log10 0.30103, then 24.08 steps, then 168.08,
                // which rounds to 168. This type rounds instead of truncating like the linear
                // types, and Math.Round sends exact halves to the even neighbour.
                double v = value;
                v /= 1000;
                v = Math.Log10(v);
                v *= 80;
                v += 144;
                ((UBYTE)this).Value = (byte)Math.Round(v);
            }
        }
        
        public static implicit operator evvofenDECADE1(double d) {
            return new evvofenDECADE1(d);
        }

        public evvofenDECADE1(double d) {
            this.Value = d;
        }

        public evvofenDECADE1(byte[] data) : base(data) {}
    }

    /// <summary>
    /// Log-scaled frequency, 10000 steps per decade, with 40000 at 1 kHz. 50000 is 10 kHz, and
    /// 20000 is 10 Hz.
    /// </summary>
    public class evvofenDECADE2 : UWORD {
        public const byte TypeID = 142;
        public const string Units = "Frequency (in Decades).";

        public double Value {
            get {
                // Example: raw 43010 gives 3010 / 10000 = 0.301 decade above 1 kHz, so 10^0.301 ×
                // 1000 ≈ 2000 Hz. Raw 0 reads 0.1 Hz.
                double v = ((UWORD)this).Value;
                v -= 40000;
                v /= 10000;
                v = Math.Pow(10, v);
                v *= 1000;
                return v;
            }
            set {
                // Example: 2000 Hz gives log10(2) = 0.30103, then 3010.3 + 40000 = 43010.3, which
                // rounds to 43010.
                double v = value;
                v /= 1000;
                v = Math.Log10(v);
                v *= 10000;
                v += 40000;
                ((UWORD)this).Value = (UInt16)Math.Round(v);
            }
        }
        
        public static implicit operator evvofenDECADE2(double d) {
            return new evvofenDECADE2(d);
        }

        public evvofenDECADE2(double d) {
            this.Value = d;
        }

        public evvofenDECADE2(byte[] data) : base(data) {}
    }

    /// <summary>
    /// Unsigned fraction of a time in 1/32768 s steps. This covers 0 to just under 2 s, as
    /// DATE_TIME6 needs.
    /// </summary>
    public class evvofenFSEC : UWORD {
        public const byte TypeID = 165;
        public const string Units = "secs";

        public double Value {
            get {
                // Example: raw 16384 divided by 32768 gives 0.5 s.
                double v = ((UWORD)this).Value;
                v /= 32768;
                return v;
            }
            set {
                // Example: 0.25 s gives raw 8192. Smaller remainders than one step are dropped by
                // the UInt16 cast.
                double v = value;
                v *= 32768;
                ((UWORD)this).Value = (UInt16)v;
            }
        }

        public static implicit operator evvofenFSEC(double d) {
            return new evvofenFSEC(d);
        }

        public evvofenFSEC(double d) {
            this.Value = d;
        }

        public evvofenFSEC(byte[] data) : base(data) {}
    }

    /// <summary>
    /// Frequency in half-hertz steps, up to 32767.5 Hz.
    /// </summary>
    public class evvofenHERTZ : UWORD {
        public const byte TypeID = 140;
        public const string Units = "Hz";

        public double Value {
            get {
                // Example: raw 881 gives 440.5 Hz.
                double v = ((UWORD)this).Value;
                v /= 2;
                return v;
            }
            set {
                // Example: 440.3 Hz gives 880.6, which the cast truncates to 880 and which reads
                // back as 440 Hz.
                double v = value;
                v *= 2;
                ((UWORD)this).Value = (UInt16)v;
            }
        }

        public static implicit operator evvofenHERTZ(double d) {
            return new evvofenHERTZ(d);
        }

        public evvofenHERTZ(double d) {
            this.Value = d;
        }

        public evvofenHERTZ(byte[] data) : base(data) {}
    }

    /// <summary>
    /// Unsigned ratio in 1/8 steps, from 0 to 31.875.
    /// </summary>
    public class evvofenRATIO1 : UBYTE {
        public const byte TypeID = 151;

        public double Value {
            get {
                // Example: raw 20 divided by 8 gives 2.5.
                double v = ((UBYTE)this).Value;
                v /= 8;
                return v;
            }
            set {
                // Example: 2.5 gives raw 20, and 2.56 gives 20.48, which is stored as 20.
                double v = value;
                v *= 8;
                ((UBYTE)this).Value = (byte)v;
            }
        }
        
        public static implicit operator evvofenRATIO1(double d) {
            return new evvofenRATIO1(d);
        }

        public evvofenRATIO1(double d) {
            this.Value = d;
        }

        public evvofenRATIO1(byte[] data) : base(data) {}
    }
    /// <summary>
    /// Signed ratio in 1/256 steps.
    /// </summary>
    public class evvofenRATIO2 : SWORD {
        public const byte TypeID = 152;

        public double Value {
            get {
                // Example: raw 384 gives 1.5. The 16-bit range spans -128 to just under +128.
                double v = ((SWORD)this).Value;
                v /= 256;
                return v;
            }
            set {
                double v = value;
                // The Int16 cast truncates toward zero: -0.003 gives -0.768, which is stored as 0.
                v *= 256;
                ((SWORD)this).Value = (Int16)v;
            }
        }
        
        public static implicit operator evvofenRATIO2(double d) {
            return new evvofenRATIO2(d);
        }

        public evvofenRATIO2(double d) {
            this.Value = d;
        }

        public evvofenRATIO2(byte[] data) : base(data) {}
    }
    /// <summary>
    /// Signed 24-bit ratio in 1/65536 steps, which is 8.16 fixed point.
    /// </summary>
    public class evvofenRATIO3 : SLWORD {
        public const byte TypeID = 153;

        public double Value {
            get {
                // Example: raw 81920 divided by 65536 gives 1.25.
                double v = ((SLWORD)this).Value;
                v /= 65536;
                return v;
            }
            set {
                double v = value;
                // The product is cast to Int32, and any narrowing to 24 bits is left to SLWORD.
                v *= 65536;
                ((SLWORD)this).Value = (Int32)v;
            }
        }
        
        public static implicit operator evvofenRATIO3(double d) {
            return new evvofenRATIO3(d);
        }

        public evvofenRATIO3(double d) {
            this.Value = d;
        }

        public evvofenRATIO3(byte[] data) : base(data) {}
    }
    /// <summary>
    /// Signed scale factor in 1/128 steps. 1.0 encodes as 128, which is beyond the sbyte range and
    /// is stored as 127, the largest step.
    /// </summary>
    public class evvofenSCALER1 : SBYTE {
        public const byte TypeID = 157;

        public double Value {
            get {
                // Example: raw -64 gives -0.5, and raw -128 gives -1.0.
                double v = ((SBYTE)this).Value;
                v /= 128.0d;
                return v;
            }
            set {
                double v = value;
                // Math.Min caps only the top end, so -1.0 still encodes as -128, which fits in an
                // sbyte.
                v *= 128.0d;
                ((SBYTE)this).Value = (sbyte)Math.Min(v, sbyte.MaxValue);
            }
        }
        
        public static implicit operator evvofenSCALER1(double d) {
            return new evvofenSCALER1(d);
        }

        public evvofenSCALER1(double d) {
            this.Value = d;
        }

        public evvofenSCALER1(byte[] data) : base(data) {}
    }
    /// <summary>
    /// Signed scale factor in 1/32768 steps, so the largest value is just below 1.0.
    /// </summary>
    public class evvofenSCALER2 : SWORD {
        public const byte TypeID = 158;

        public double Value {
            get {
                // Example: raw 16384 gives 0.5, and raw -32768 gives -1.0.
                double v = ((SWORD)this).Value;
                v /= 32768;
                return v;
            }
            set {
                double v = value;
                // As with SCALER1, only the top end is capped: 1.0 gives 32768, which is stored as
                // 32767.
                v *= 32768;
                ((SWORD)this).Value = (Int16)Math.Min(v, Int16.MaxValue);
            }
        }
        
        public static implicit operator evvofenSCALER2(double d) {
            return new evvofenSCALER2(d);
        }

        public evvofenSCALER2(double d) {
            this.Value = d;
        }

        public evvofenSCALER2(byte[] data) : base(data) {}
    }

    /// <summary>
    /// Declares no Value property, so the inherited DOUBLE value is carried unscaled.
    /// </summary>
    public class evvofenREAL : DOUBLE {
        public const byte TypeID = 202;

        public static implicit operator evvofenREAL(double d) {
            return new evvofenREAL(d);
        }

        public evvofenREAL(double d) {
            this.Value = d;
        }

        public evvofenREAL(byte[] data) : base(data) {}
    }

    /// <summary>
    /// Voltage in quarter-volt steps, from -32 V to 31.75 V.
    /// </summary>
    public class evvofenVOLT1 : SBYTE {
        public const byte TypeID = 136;
        public const string Units = "V";

        public double Value {
            get {
                // Example: raw -6 divided by 4 gives -1.5 V.
                double v = ((SBYTE)this).Value;
                v /= 4.0d;
                return v;
            }
            // This type declares no implicit conversion, so callers go through this constructor or
            // the byte[] constructor.
            set {
                double v = value;
                v *= 4.0d;
                ((SBYTE)this).Value = (sbyte)v;
            }
        }
        
        public evvofenVOLT1(double d) {
            this.Value = d;
        }

        public evvofenVOLT1(byte[] data) : base(data) {}
    }
    /// <summary>
    /// Voltage in 1/128 V steps.
    /// </summary>
    public class evvofenVOLT2 : SWORD {
        public const byte TypeID = 137;
        public const string Units = "V";

        public double Value {
            get {
                // Example: raw 1536 divided by 128 gives 12 V.
                double v = ((SWORD)this).Value;
                v /= 128.0d;
                return v;
            }
            set {
                double v = value;
                v *= 128.0d;
                ((SWORD)this).Value = (Int16)v;
            }
        }
        
        public static implicit operator evvofenVOLT2(double d) {
            return new evvofenVOLT2(d);
        }

        public evvofenVOLT2(double d) {
            this.Value = d;
        }

        public evvofenVOLT2(byte[] data) : base(data) {}
    }
    /// <summary>
    /// Time in 8 microsecond units. Setting it divides by 8 and truncates, so 15 is stored as 1 and
    /// reads back as 8.
    /// </summary>
    public class evvofenUSEC1 : SBYTE {
        public const byte TypeID = 161;
        public const string Units = "microseconds";

        public Int16 Value {
            get {
                // Widens to Int16 before multiplying, so the largest raw value, 127, gives 1016 µs
                // without overflow. The full range runs from -1024 to 1016 µs.
                Int16 v = ((SBYTE)this).Value;
                v *= 8;
                return v;
            }
            set {
                // Integer division truncates toward zero, so -15 µs is stored as -1 and reads back
                // as -8.
                Int16 v = value;
                v /= 8;
                ((SBYTE)this).Value = (sbyte)v;
            }
        }
        
        public static implicit operator evvofenUSEC1(Int16 i) {
            return new evvofenUSEC1(i);
        }

        public evvofenUSEC1(Int16 i) {
            this.Value = i;
        }

        public evvofenUSEC1(byte[] data) : base(data) {}
    }
    /// <summary>
    /// Same 8 microsecond units as USEC1, but in 16 bits. Readback runs from -262144 to 262136.
    /// </summary>
    public class evvofenUSEC2 : SWORD {
        public const byte TypeID = 162;
        public const string Units = "microseconds";

        public Int32 Value {
            get {
                // Widens to Int32 because 32767 × 8 = 262136 would not fit in 16 bits.
                Int32 v = ((SWORD)this).Value;
                v *= 8;
                return v;
            }
            set {
                // Example: 1000 µs gives raw 125, and 1007 µs gives 125 as well.
                Int32 v = value;
                v /= 8;
                ((SWORD)this).Value = (Int16)v;
            }
        }
        
        public static implicit operator evvofenUSEC2(Int32 i) {
            return new evvofenUSEC2(i);
        }

        public evvofenUSEC2(Int32 i) {
            this.Value = i;
        }

        public evvofenUSEC2(byte[] data) : base(data) {}
    }
    /// <summary>
    /// Plain 24-bit count with no scaling.
    /// </summary>
    public class evvofenUSEC3 : SLWORD {
        public const byte TypeID = 163;
        public const string Units = "microseconds";


        /// <summary>
        /// Declares no scaling Value, so the inherited SLWORD Value is the microsecond count
        /// itself.
        /// </summary>
        public static implicit operator evvofenUSEC3(int i) {
            return new evvofenUSEC3(i);
        }

        /// <summary>
        /// Returns the base Value unchanged, so reading back gives the same int that was stored.
        /// </summary>
        public static implicit operator int(evvofenUSEC3 i) {
            return i.Value;
        }

        public evvofenUSEC3(int i) {
            this.Value = i;
        }

        public evvofenUSEC3(byte[] data) : base(data) { }
    }

    /// <summary>
    /// Unscaled like USEC3, but with no implicit conversion back to Int32, so reads go through the
    /// inherited SDWORD Value.
    /// </summary>
    public class evvofenUSEC4 : SDWORD {
        public const byte TypeID = 164;
        public const string Units = "microseconds";


        public static implicit operator evvofenUSEC4(Int32 i) {
            return new evvofenUSEC4(i);
        }

        public evvofenUSEC4(Int32 i) {
            this.Value = i;
        }

        public evvofenUSEC4(byte[] data) : base(data) { }
    }
}
