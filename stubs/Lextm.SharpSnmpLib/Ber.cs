// Stand-in for Lextm.SharpSnmpLib: the BER (ASN.1 basic encoding rules) coding the SNMP types use.
using System;
using System.Collections.Generic;
using System.IO;

namespace Lextm.SharpSnmpLib
{
    /// <summary>
    /// Writes BER tag-length-value triples.
    /// </summary>
    internal static class Ber
    {
        public static void WriteTlv(Stream stream, byte tag, byte[] content)
        {
            stream.WriteByte(tag);
            WriteLength(stream, content.Length);
            stream.Write(content, 0, content.Length);
        }

        public static void WriteLength(Stream stream, int length)
        {
            if (length < 0x80)
            {
                stream.WriteByte((byte)length);
                return;
            }

            // Long form: 0x80 | count of length bytes, then the length big-endian.
            var bytes = new List<byte>();
            for (var l = length; l > 0; l >>= 8)
            {
                bytes.Insert(0, (byte)(l & 0xFF));
            }

            stream.WriteByte((byte)(0x80 | bytes.Count));
            stream.Write(bytes.ToArray(), 0, bytes.Count);
        }

        /// <summary>
        /// Two's complement, big-endian, in the fewest bytes.
        /// </summary>
        public static byte[] EncodeInteger(long value)
        {
            var bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)(value & 0xFF));
                value >>= 8;
            }
            while (!((value == 0 && (bytes[0] & 0x80) == 0) || (value == -1 && (bytes[0] & 0x80) != 0)));

            return bytes.ToArray();
        }

        /// <summary>
        /// Unsigned values are INTEGERs on the wire: a leading zero byte keeps the top bit clear.
        /// </summary>
        public static byte[] EncodeUnsigned(ulong value)
        {
            var bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)(value & 0xFF));
                value >>= 8;
            }
            while (value != 0);

            if ((bytes[0] & 0x80) != 0)
            {
                bytes.Insert(0, 0);
            }

            return bytes.ToArray();
        }

        public static long DecodeInteger(byte[] content)
        {
            if (content.Length == 0 || content.Length > 8)
            {
                throw new SnmpException("Bad INTEGER length " + content.Length);
            }

            long value = (content[0] & 0x80) != 0 ? -1 : 0;
            foreach (var b in content)
            {
                value = (value << 8) | b;
            }

            return value;
        }

        public static ulong DecodeUnsigned(byte[] content)
        {
            if (content.Length == 0 || content.Length > 9 || (content.Length == 9 && content[0] != 0))
            {
                throw new SnmpException("Bad unsigned INTEGER length " + content.Length);
            }

            ulong value = 0;
            foreach (var b in content)
            {
                value = (value << 8) | b;
            }

            return value;
        }

        public static byte[] Sequence(byte tag, params Action<Stream>[] parts)
        {
            using (var inner = new MemoryStream())
            {
                foreach (var part in parts)
                {
                    part(inner);
                }

                using (var outer = new MemoryStream())
                {
                    WriteTlv(outer, tag, inner.ToArray());
                    return outer.ToArray();
                }
            }
        }
    }

    /// <summary>
    /// Reads BER tag-length-value triples from a buffer.
    /// </summary>
    internal sealed class BerReader
    {
        private readonly byte[] _buffer;
        private int _position;
        private readonly int _end;

        public BerReader(byte[] buffer, int offset, int count)
        {
            _buffer = buffer;
            _position = offset;
            _end = offset + count;
        }

        public bool AtEnd => _position >= _end;

        /// <summary>
        /// Reads one triple and returns its tag and content.
        /// </summary>
        public byte Read(out byte[] content)
        {
            var tag = Next();
            int length = Next();
            if ((length & 0x80) != 0)
            {
                var count = length & 0x7F;
                if (count == 0 || count > 4)
                {
                    throw new SnmpException("Unsupported BER length form");
                }

                length = 0;
                for (var i = 0; i < count; i++)
                {
                    length = (length << 8) | Next();
                }
            }

            if (length < 0 || length > _end - _position)
            {
                throw new SnmpException("BER length runs past the end of the data");
            }

            content = new byte[length];
            Array.Copy(_buffer, _position, content, 0, length);
            _position += length;
            return tag;
        }

        /// <summary>
        /// Reads a constructed triple of the given tag and returns a reader over its content.
        /// </summary>
        public BerReader ReadConstructed(byte expectedTag)
        {
            var tag = Read(out var content);
            if (tag != expectedTag)
            {
                throw new SnmpException(string.Format("Expected tag 0x{0:X2}, found 0x{1:X2}", expectedTag, tag));
            }

            return new BerReader(content, 0, content.Length);
        }

        public long ReadInteger()
        {
            var tag = Read(out var content);
            if (tag != (byte)SnmpType.Integer32)
            {
                throw new SnmpException(string.Format("Expected INTEGER, found tag 0x{0:X2}", tag));
            }

            return Ber.DecodeInteger(content);
        }

        public ISnmpData ReadData()
        {
            var tag = Read(out var content);
            return DataFactory.Create((SnmpType)tag, content);
        }

        private byte Next()
        {
            if (_position >= _end)
            {
                throw new SnmpException("Truncated BER data");
            }

            return _buffer[_position++];
        }
    }
}
