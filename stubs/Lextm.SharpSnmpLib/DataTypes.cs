// Stand-in for Lextm.SharpSnmpLib: ISnmpData and the SNMP data types (Integer32, OctetString, Null,
// IP, Counter32, Gauge32, TimeTicks, Counter64) with their BER coding.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace Lextm.SharpSnmpLib
{
    public interface ISnmpData
    {
        SnmpType TypeCode { get; }

        /// <summary>
        /// Writes the BER encoding (tag, length, content) to the stream.
        /// </summary>
        void AppendBytesTo(Stream stream);
    }

    public sealed class Integer32 : ISnmpData
    {
        private readonly int _value;

        public Integer32(int value)
        {
            _value = value;
        }

        public SnmpType TypeCode => SnmpType.Integer32;

        public int ToInt32() => _value;

        public void AppendBytesTo(Stream stream) => Ber.WriteTlv(stream, (byte)TypeCode, Ber.EncodeInteger(_value));

        public override string ToString() => _value.ToString(CultureInfo.InvariantCulture);
    }

    public sealed class OctetString : ISnmpData, IEquatable<OctetString>
    {
        private readonly byte[] _raw;

        /// <summary>
        /// Text is carried as UTF-8 (plain ASCII for community names).
        /// </summary>
        public OctetString(string value)
            : this(Encoding.UTF8.GetBytes(value ?? string.Empty))
        {
        }

        public OctetString(byte[] raw)
        {
            _raw = (byte[])(raw ?? new byte[0]).Clone();
        }

        public SnmpType TypeCode => SnmpType.OctetString;

        internal byte[] GetRaw() => _raw;

        /// <summary>
        /// Upper-case hex digits, two per byte, no separators.
        /// </summary>
        public string ToHexString()
        {
            var text = new StringBuilder(_raw.Length * 2);
            foreach (var b in _raw)
            {
                text.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }

            return text.ToString();
        }

        public void AppendBytesTo(Stream stream) => Ber.WriteTlv(stream, (byte)TypeCode, _raw);

        public override string ToString() => Encoding.UTF8.GetString(_raw);

        public bool Equals(OctetString other)
        {
            if (other is null || other._raw.Length != _raw.Length)
            {
                return false;
            }

            for (var i = 0; i < _raw.Length; i++)
            {
                if (_raw[i] != other._raw[i])
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj) => Equals(obj as OctetString);

        public override int GetHashCode() => ToHexString().GetHashCode();
    }

    public sealed class Null : ISnmpData
    {
        public SnmpType TypeCode => SnmpType.Null;

        public void AppendBytesTo(Stream stream) => Ber.WriteTlv(stream, (byte)TypeCode, new byte[0]);

        public override string ToString() => "Null";
    }

    /// <summary>
    /// The v2c exception values a response carries in place of data (RFC 3416): NoSuchObject,
    /// NoSuchInstance and EndOfMibView. Their content is empty.
    /// </summary>
    internal sealed class ExceptionValue : ISnmpData
    {
        public ExceptionValue(SnmpType type)
        {
            TypeCode = type;
        }

        public SnmpType TypeCode { get; }

        public void AppendBytesTo(Stream stream) => Ber.WriteTlv(stream, (byte)TypeCode, new byte[0]);

        public override string ToString() => TypeCode.ToString();
    }

    public sealed class IP : ISnmpData
    {
        private readonly byte[] _address;

        public IP(string address)
            : this(IPAddress.Parse(address).GetAddressBytes())
        {
        }

        public IP(byte[] address)
        {
            if (address == null || address.Length != 4)
            {
                throw new ArgumentException("An SNMP IpAddress holds 4 bytes", nameof(address));
            }

            _address = (byte[])address.Clone();
        }

        public SnmpType TypeCode => SnmpType.IPAddress;

        internal byte[] GetRaw() => _address;

        public void AppendBytesTo(Stream stream) => Ber.WriteTlv(stream, (byte)TypeCode, _address);

        public override string ToString() => new IPAddress(_address).ToString();
    }

    public sealed class Counter32 : ISnmpData
    {
        private readonly uint _value;

        public Counter32(uint value)
        {
            _value = value;
        }

        public SnmpType TypeCode => SnmpType.Counter32;

        public uint ToUInt32() => _value;

        public void AppendBytesTo(Stream stream) => Ber.WriteTlv(stream, (byte)TypeCode, Ber.EncodeUnsigned(_value));

        public override string ToString() => _value.ToString(CultureInfo.InvariantCulture);
    }

    public sealed class Gauge32 : ISnmpData
    {
        private readonly uint _value;

        public Gauge32(uint value)
        {
            _value = value;
        }

        public SnmpType TypeCode => SnmpType.Gauge32;

        public uint ToUInt32() => _value;

        public void AppendBytesTo(Stream stream) => Ber.WriteTlv(stream, (byte)TypeCode, Ber.EncodeUnsigned(_value));

        public override string ToString() => _value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Hundredths of a second.
    /// </summary>
    public sealed class TimeTicks : ISnmpData
    {
        private readonly uint _value;

        public TimeTicks(uint value)
        {
            _value = value;
        }

        public SnmpType TypeCode => SnmpType.TimeTicks;

        public uint ToUInt32() => _value;

        public TimeSpan ToTimeSpan() => TimeSpan.FromTicks(_value * (TimeSpan.TicksPerMillisecond * 10));

        public void AppendBytesTo(Stream stream) => Ber.WriteTlv(stream, (byte)TypeCode, Ber.EncodeUnsigned(_value));

        /// <summary>
        /// The tick count, so the text converts back to the same value.
        /// </summary>
        public override string ToString() => _value.ToString(CultureInfo.InvariantCulture);
    }

    public sealed class Counter64 : ISnmpData
    {
        private readonly ulong _value;

        public Counter64(ulong value)
        {
            _value = value;
        }

        public SnmpType TypeCode => SnmpType.Counter64;

        public ulong ToUInt64() => _value;

        public void AppendBytesTo(Stream stream) => Ber.WriteTlv(stream, (byte)TypeCode, Ber.EncodeUnsigned(_value));

        public override string ToString() => _value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Builds a data value from a decoded BER tag and content.
    /// </summary>
    internal static class DataFactory
    {
        public static ISnmpData Create(SnmpType type, byte[] content)
        {
            switch (type)
            {
                case SnmpType.Integer32:
                    var value = Ber.DecodeInteger(content);
                    if (value < int.MinValue || value > int.MaxValue)
                    {
                        throw new SnmpException("INTEGER out of Integer32 range");
                    }

                    return new Integer32((int)value);
                case SnmpType.OctetString:
                case SnmpType.Opaque:
                    return new OctetString(content);
                case SnmpType.Null:
                    return new Null();
                case SnmpType.ObjectIdentifier:
                    return ObjectIdentifier.Decode(content);
                case SnmpType.IPAddress:
                    return new IP(content);
                case SnmpType.Counter32:
                    return new Counter32(checked((uint)Ber.DecodeUnsigned(content)));
                case SnmpType.Gauge32:
                    return new Gauge32(checked((uint)Ber.DecodeUnsigned(content)));
                case SnmpType.TimeTicks:
                    return new TimeTicks(checked((uint)Ber.DecodeUnsigned(content)));
                case SnmpType.Counter64:
                    return new Counter64(Ber.DecodeUnsigned(content));
                case SnmpType.NoSuchObject:
                case SnmpType.NoSuchInstance:
                case SnmpType.EndOfMibView:
                    return new ExceptionValue(type);
                default:
                    throw new SnmpException(string.Format("Unsupported data type 0x{0:X2}", (int)type));
            }
        }
    }

    public static class Helper
    {
        public static IPAddress ToIPAddress(IP address) => new IPAddress(address.GetRaw());
    }
}
