/*
 * Wraps each SNMP value kind in a type that converts between the application's view and the
 * SharpSnmpLib data objects sent and received on the wire. SnmpMib.SetAsync calls ToSharpLibType
 * on each non-null property value to build its set request, and GetAsync calls FromSharpLibType on
 * the property's current value with the returned data, then stores the new instance in place of
 * the old one. Several types keep a raw 32-bit word behind an explicit interface property and
 * expose only a scaled double through implicit conversions, so callers work in scaled units while
 * the device gets the word unchanged. Received data of another SharpSnmpLib type makes the cast in
 * FromSharpLibType throw InvalidCastException, which GetAsync logs and rethrows.
 */
using Lextm.SharpSnmpLib;
using System;
using System.Globalization;
using System.Linq;
using System.Net;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP.Types
{
    /// <summary>
    /// Holds raw bytes and renders them as uppercase hex digits with no separators, so bytes 0A 1B
    /// give "0A1B", and parsing that text restores the same bytes.
    /// </summary>
    public class HexString : ISnmpDataType<byte[]>
    {
        public byte[] Value { get; set; }

        public static implicit operator string(HexString d)
        {
            return d.ToString();
        }

        public static implicit operator HexString(string s)
        {
            var ret = new System.Collections.Generic.List<byte>();
            // Consumes the text two characters at a time, one hex byte per pair: "0A1B" yields
            // 0x0A then 0x1B. Odd-length text leaves a single character, where Substring(0, 2)
            // throws, and separators or a prefix make byte.Parse throw.
            while (s != string.Empty)
            {
                var sub = s.Substring(0, 2);
                ret.Add(byte.Parse(sub, NumberStyles.HexNumber));
                s = s.Remove(0, 2);
            }
            return new HexString { Value = ret.ToArray() };
        }

        Lextm.SharpSnmpLib.ISnmpData ISnmpDataType.ToSharpLibType()
        {
            return new Lextm.SharpSnmpLib.OctetString(Value);
        }

        ISnmpDataType ISnmpDataType.FromSharpLibType(Lextm.SharpSnmpLib.ISnmpData value)
        {
            // Converts through the library's hex text and the string operator above rather than
            // copying the bytes directly.
            return (HexString)((Lextm.SharpSnmpLib.OctetString)value).ToHexString();
        }

        public override string ToString()
        {
            // BitConverter separates bytes with dashes ("0A-1B"); removing them gives the form the
            // string operator parses.
            return BitConverter.ToString(Value).Replace("-", "");
        }
    }

    public class FixedPoint16X16 : ISnmpDataType<int>
    {
        private static readonly int TwoTo16 = (int)Math.Pow(2, 16);
        /// <summary>
        /// The raw word is reachable only through the interface, so the public surface is the
        /// scaled value.
        /// </summary>
        int ISnmpDataType<int>.Value { get; set; }

        private double value
        {
            // Divides by 2^16: raw 98304 reads as 1.5 and raw -32768 as -0.5.
            get { return Convert.ToDouble(((ISnmpDataType<int>)this).Value) / Convert.ToDouble(TwoTo16); }
            // The cast truncates toward zero, so 1.99999 stores 131071, not 131072; detail finer
            // than 1/65536 is lost.
            set { ((ISnmpDataType<int>)this).Value = (int)(value * TwoTo16); }
        }

        public static implicit operator double(FixedPoint16X16 d)
        {
            return d.value;
        }

        public static implicit operator FixedPoint16X16(double s)
        {
            return new FixedPoint16X16 { value = s };
        }

        public static implicit operator int(FixedPoint16X16 d)
        {
            // Truncates the scaled value, so raw 98304 (1.5) converts to 1.
            return (int)d.value;
        }

        public static implicit operator FixedPoint16X16(int s)
        {
            // Treats the integer as a scaled value, not a raw word: 3 stores raw 196608. Raw words
            // enter only through FromSharpLibType.
            return new FixedPoint16X16 { value = s };
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        Lextm.SharpSnmpLib.ISnmpData ISnmpDataType.ToSharpLibType()
        {
            // Sends the raw word, not the scaled value.
            return new Lextm.SharpSnmpLib.Integer32(((ISnmpDataType<int>)this).Value);
        }

        ISnmpDataType ISnmpDataType.FromSharpLibType(Lextm.SharpSnmpLib.ISnmpData value)
        {
            // Returns a fresh instance; this one only selects the conversion and is not changed.
            var ret = new FixedPoint16X16();
            ((ISnmpDataType<int>)ret).Value = ((Lextm.SharpSnmpLib.Integer32)value).ToInt32();
            return ret;
        }
    }

    //custom type to handle 8x23 fixedpoint ratio
    public class FixedPoint8X23 : ISnmpDataType<int>
    {
        /// <summary>
        /// With 23 fractional bits the 32-bit word spans about -256 to just under 256, in steps of
        /// 2^-23.
        /// </summary>
        int ISnmpDataType<int>.Value { get; set; }

        private double Value
        {
            get { return ((ISnmpDataType<int>)this).Value / Math.Pow(2, 23); }
            // Convert.ToInt32 rounds to nearest with ties to even, unlike the truncating cast in
            // FixedPoint16X16; a scaled 2^-24 lands on 0.5 and stores raw 0.
            set { ((ISnmpDataType<int>)this).Value = Convert.ToInt32(value * Math.Pow(2, 23)); }
        }

        public static implicit operator double(FixedPoint8X23 d)
        {
            return d.Value;
        }

        public static implicit operator FixedPoint8X23(double s)
        {
            return new FixedPoint8X23 { Value = s };
        }

        public static implicit operator int(FixedPoint8X23 d)
        {
            // Also rounds ties to even: a scaled 2.5 gives 2 and 3.5 gives 4.
            return Convert.ToInt32(d.Value);
        }

        public static implicit operator FixedPoint8X23(int s)
        {
            return new FixedPoint8X23 { Value = s };
        }

        public override string ToString()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        Lextm.SharpSnmpLib.ISnmpData ISnmpDataType.ToSharpLibType()
        {
            return new Lextm.SharpSnmpLib.Integer32(((ISnmpDataType<int>)this).Value);
        }

        ISnmpDataType ISnmpDataType.FromSharpLibType(Lextm.SharpSnmpLib.ISnmpData value)
        {
            var ret = new FixedPoint8X23();
            ((ISnmpDataType<int>)ret).Value = ((Lextm.SharpSnmpLib.Integer32)value).ToInt32();
            return ret;
        }
    }

    //custom type to handle Dbm Meter level with a range from -60 to 0
    public class MeterLevel : ISnmpDataType<int>
    {
        int ISnmpDataType<int>.Value { get; set; }

        private double value
        {
            // Takes the raw word as a fraction of 2^31, applies 10·log10, adds the fixed offset,
            // then floors at -60. Raw 2^30 gives about -3.0103 + 47.0927 ≈ 16.99; raw 0 gives
            // negative infinity and so reads as -60.
            get { return Math.Max(-60, (47.0927 + 10 * Math.Log10(((ISnmpDataType<int>)this).Value / Math.Pow(2, 31)))); }
            // Inverts the read formula without the floor: -60 computes about 0.042, which rounds
            // to raw 0 and reads back as -60 through the floor. Levels of about 47.09 or more need
            // a word of at least 2^31, and Convert.ToInt32 throws OverflowException.
            set { ((ISnmpDataType<int>)this).Value = Convert.ToInt32((Math.Pow(10, ((-47.0927 + value) / 10))) * Math.Pow(2, 31)); }
        }

        public static implicit operator double(MeterLevel d)
        {
            return d.value;
        }

        public static implicit operator MeterLevel(double s)
        {
            return new MeterLevel { value = s };
        }

        public static implicit operator int(MeterLevel d)
        {
            return Convert.ToInt32(d.value);
        }

        public static implicit operator MeterLevel(int s)
        {
            // Takes the integer as a level in the same units as the double operator, not as a raw
            // word.
            return new MeterLevel { value = s };
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        Lextm.SharpSnmpLib.ISnmpData ISnmpDataType.ToSharpLibType()
        {
            return new Lextm.SharpSnmpLib.Integer32(((ISnmpDataType<int>)this).Value);
        }

        ISnmpDataType ISnmpDataType.FromSharpLibType(Lextm.SharpSnmpLib.ISnmpData value)
        {
            var ret = new MeterLevel();
            ((ISnmpDataType<int>)ret).Value = ((Lextm.SharpSnmpLib.Integer32)value).ToInt32();
            return ret;
        }
    }

    public class Gain : ISnmpDataType<int>
    {
        int ISnmpDataType<int>.Value { get; set; }

        private double value
        {
            // Computes 20·log10 of raw/2^29: raw 2^29 reads 0, 2^30 about 6.02, 2^28 about -6.02.
            // There is no floor, so raw 0 reads as negative infinity.
            get { return 20 * Math.Log10(((ISnmpDataType<int>)this).Value / Math.Pow(2, 29)); }
            // The cast truncates, so the stored word can be one step below the exact product;
            // values above about 12.04 would need a word of 2^31 or more, which an int cannot
            // hold.
            set { ((ISnmpDataType<int>)this).Value = (int)(Math.Pow(10, value / 20) * Math.Pow(2, 29)); }
        }

        public static implicit operator double(Gain d)
        {
            return d.value;
        }

        public static implicit operator Gain(double s)
        {
            return new Gain { value = s };
        }

        public static implicit operator int(Gain d)
        {
            return Convert.ToInt32(d.value);
        }

        public static implicit operator Gain(int s)
        {
            return new Gain { value = s };
        }

        public override string ToString()
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        Lextm.SharpSnmpLib.ISnmpData ISnmpDataType.ToSharpLibType()
        {
            return new Lextm.SharpSnmpLib.Integer32(((ISnmpDataType<int>)this).Value);
        }

        ISnmpDataType ISnmpDataType.FromSharpLibType(Lextm.SharpSnmpLib.ISnmpData value)
        {
            var ret = new Gain();
            ((ISnmpDataType<int>)ret).Value = ((Lextm.SharpSnmpLib.Integer32)value).ToInt32();
            return ret;
        }
    }

    /// <summary>
    /// Passes a signed 32-bit value through with no scaling; the implicit operators are the only
    /// public way to read or write it.
    /// </summary>
    public class Integer32 : ISnmpDataType<int>
    {
        int ISnmpDataType<int>.Value { get; set; }

        public static implicit operator int(Integer32 d)
        {
            return ((ISnmpDataType<int>)d).Value;
        }

        public static implicit operator Integer32(int s)
        {
            var ret = new Integer32();
            ((ISnmpDataType<int>)ret).Value = s;
            return ret;
        }

        Lextm.SharpSnmpLib.ISnmpData ISnmpDataType.ToSharpLibType()
        {
            return new Lextm.SharpSnmpLib.Integer32(((ISnmpDataType<int>)this).Value);
        }

        ISnmpDataType ISnmpDataType.FromSharpLibType(Lextm.SharpSnmpLib.ISnmpData value)
        {
            // Builds the new instance through the int operator above.
            return (Integer32)((Lextm.SharpSnmpLib.Integer32)value).ToInt32();
        }

        public override string ToString()
        {
            return ((ISnmpDataType<int>)this).Value.ToString();
        }
    }

    public class IP : ISnmpDataType<IPAddress>
    {
        public IPAddress Value { get; set; }

        public static implicit operator IPAddress(IP d)
        {
            return d.Value;
        }

        Lextm.SharpSnmpLib.ISnmpData ISnmpDataType.ToSharpLibType()
        {
            // Value must hold an address before a set request, since SetAsync skips only a null
            // wrapper, not a null address.
            return new Lextm.SharpSnmpLib.IP(Value.GetAddressBytes());
        }

        ISnmpDataType ISnmpDataType.FromSharpLibType(Lextm.SharpSnmpLib.ISnmpData value)
        {
            // Helper.ToIPAddress yields an IPAddress, which the implicit operator below wraps.
            return (IP)Lextm.SharpSnmpLib.Helper.ToIPAddress((Lextm.SharpSnmpLib.IP)value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public static implicit operator IP(IPAddress s)
        {
            return new IP { Value = s };
        }
    }

    public class ObjectIdentifier : ISnmpDataType<string>
    {
        public string Value { get; set; }

        public static implicit operator string(ObjectIdentifier d)
        {
            return d.Value;
        }

        public static implicit operator ObjectIdentifier(string s)
        {
            return new ObjectIdentifier { Value = s };
        }

        Lextm.SharpSnmpLib.ISnmpData ISnmpDataType.ToSharpLibType()
        {
            // The library parses the dotted text, such as "1.3.6.1.2.1.1.2.0", so Value must be a
            // dotted numeric identifier.
            return new Lextm.SharpSnmpLib.ObjectIdentifier(Value);
        }

        ISnmpDataType ISnmpDataType.FromSharpLibType(Lextm.SharpSnmpLib.ISnmpData value)
        {
            return (ObjectIdentifier)((Lextm.SharpSnmpLib.ObjectIdentifier)value).ToString();
        }

        public override string ToString()
        {
            return Value;
        }
    }

    public class OctetString : ISnmpDataType<string>
    {
        public string Value { get; set; }

        public static implicit operator string(OctetString d)
        {
            return d.Value;
        }

        public static implicit operator OctetString(string s)
        {
            return new OctetString { Value = s };
        }

        Lextm.SharpSnmpLib.ISnmpData ISnmpDataType.ToSharpLibType()
        {
            // Text goes out through the library's string conversion; for binary contents HexString
            // keeps the exact bytes instead.
            return new Lextm.SharpSnmpLib.OctetString(Value);
        }

        ISnmpDataType ISnmpDataType.FromSharpLibType(Lextm.SharpSnmpLib.ISnmpData value)
        {
            return (OctetString)((Lextm.SharpSnmpLib.OctetString)value).ToString();
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
