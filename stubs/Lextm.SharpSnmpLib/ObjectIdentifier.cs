// Stand-in for Lextm.SharpSnmpLib: ObjectIdentifier (dotted OID text, BER coding, ordering) and Variable.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Lextm.SharpSnmpLib
{
    /// <summary>
    /// An OID. Ordered component by component (the lexicographic order GETNEXT walks in).
    /// </summary>
    public sealed class ObjectIdentifier : ISnmpData, IEquatable<ObjectIdentifier>, IComparable<ObjectIdentifier>
    {
        private readonly uint[] _numbers;

        /// <summary>
        /// Parses dotted text such as "1.3.6.1.2.1.1.1.0"; a leading dot is allowed.
        /// </summary>
        public ObjectIdentifier(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new ArgumentException("An object identifier needs at least two components", nameof(text));
            }

            var parts = text.Trim().TrimStart('.').Split('.');
            _numbers = parts.Select(p => uint.Parse(p, NumberStyles.None, CultureInfo.InvariantCulture)).ToArray();
            if (_numbers.Length < 2 || _numbers[0] > 2)
            {
                throw new ArgumentException("Not an object identifier: " + text, nameof(text));
            }
        }

        public ObjectIdentifier(uint[] numbers)
        {
            _numbers = (uint[])numbers.Clone();
        }

        public SnmpType TypeCode => SnmpType.ObjectIdentifier;

        public uint[] ToNumerical() => (uint[])_numbers.Clone();

        public void AppendBytesTo(Stream stream)
        {
            var content = new List<byte>();
            // The first two components share the first sub-identifier (40 * first + second).
            AppendSubIdentifier(content, _numbers[0] * 40 + (_numbers.Length > 1 ? _numbers[1] : 0));
            for (var i = 2; i < _numbers.Length; i++)
            {
                AppendSubIdentifier(content, _numbers[i]);
            }

            Ber.WriteTlv(stream, (byte)TypeCode, content.ToArray());
        }

        internal static ObjectIdentifier Decode(byte[] content)
        {
            var numbers = new List<uint>();
            ulong current = 0;
            foreach (var b in content)
            {
                current = (current << 7) | (uint)(b & 0x7F);
                if (current > uint.MaxValue + 80UL)
                {
                    throw new SnmpException("OID sub-identifier too large");
                }

                if ((b & 0x80) == 0)
                {
                    if (numbers.Count == 0)
                    {
                        var first = current < 40 ? 0u : current < 80 ? 1u : 2u;
                        numbers.Add(first);
                        numbers.Add(checked((uint)(current - first * 40)));
                    }
                    else
                    {
                        numbers.Add(checked((uint)current));
                    }

                    current = 0;
                }
            }

            if (numbers.Count == 0)
            {
                throw new SnmpException("Empty object identifier");
            }

            return new ObjectIdentifier(numbers.ToArray());
        }

        private static void AppendSubIdentifier(List<byte> content, uint value)
        {
            var groups = new List<byte> { (byte)(value & 0x7F) };
            for (value >>= 7; value > 0; value >>= 7)
            {
                groups.Insert(0, (byte)(0x80 | (value & 0x7F)));
            }

            content.AddRange(groups);
        }

        public int CompareTo(ObjectIdentifier other)
        {
            if (other is null)
            {
                return 1;
            }

            var shorter = Math.Min(_numbers.Length, other._numbers.Length);
            for (var i = 0; i < shorter; i++)
            {
                if (_numbers[i] != other._numbers[i])
                {
                    return _numbers[i] < other._numbers[i] ? -1 : 1;
                }
            }

            return _numbers.Length.CompareTo(other._numbers.Length);
        }

        public bool Equals(ObjectIdentifier other) => !(other is null) && CompareTo(other) == 0;

        public override bool Equals(object obj) => Equals(obj as ObjectIdentifier);

        public override int GetHashCode()
        {
            var hash = 17;
            foreach (var n in _numbers)
            {
                hash = unchecked(hash * 31 + (int)n);
            }

            return hash;
        }

        public static bool operator ==(ObjectIdentifier left, ObjectIdentifier right) =>
            left is null ? right is null : left.Equals(right);

        public static bool operator !=(ObjectIdentifier left, ObjectIdentifier right) => !(left == right);

        public override string ToString() => string.Join(".", _numbers.Select(n => n.ToString(CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// A variable binding: an OID and its value (Null when only the OID is asked for).
    /// </summary>
    public sealed class Variable
    {
        public Variable(ObjectIdentifier id)
            : this(id, new Null())
        {
        }

        public Variable(ObjectIdentifier id, ISnmpData data)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Data = data ?? new Null();
        }

        public ObjectIdentifier Id { get; }

        public ISnmpData Data { get; }

        public override string ToString() => Id + " = " + Data;

        internal void AppendBytesTo(Stream stream)
        {
            var bytes = Ber.Sequence((byte)SnmpType.Sequence, Id.AppendBytesTo, Data.AppendBytesTo);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
