using System;
using System.Collections.Generic;
using System.Text;

namespace Evvofen.Communication.mDNS.Discovery.Discovery {
    /// <summary>
    /// Reads a DNS packet from a position onwards: big-endian numbers, raw bytes and domain names
    /// (labels joined with '.', following compression pointers).
    /// </summary>
    public class Pointer {
        private readonly byte[] _message;
        private int _position;

        public Pointer(byte[] message, int position) {
            this._message = message;
            this._position = position;
        }

        public void SetPosition(int position) {
            this._position = position;
        }

        public byte ReadByte() {
            return this._message[this._position++];
        }

        public short ReadShort() {
            return (short) ((this.ReadByte() << 8) | this.ReadByte());
        }

        public int ReadInt() {
            return (this.ReadShort() << 16) | (ushort) this.ReadShort();
        }

        public byte[] ReadBytes(int count) {
            var bytes = new byte[count];
            Array.Copy(this._message, this._position, bytes, 0, count);
            this._position += count;
            return bytes;
        }

        /// <summary>
        /// A length byte with the two top bits set starts a two-byte pointer to an earlier name;
        /// the rest of the name is read there, and this pointer moves on past the two bytes.
        /// </summary>
        public string ReadDomain() {
            var labels = new List<string>();
            var position = this._position;
            var end = -1;
            var jumps = 0;
            while (true) {
                int length = this._message[position++];
                if (length == 0) {
                    break;
                }
                if ((length & 0xC0) == 0xC0) {
                    if (end < 0) {
                        end = position + 1;
                    }
                    if (++jumps > this._message.Length) {
                        throw new FormatException("Looping domain name pointer");
                    }
                    position = ((length & 0x3F) << 8) | this._message[position];
                    continue;
                }
                labels.Add(Encoding.UTF8.GetString(this._message, position, length));
                position += length;
            }
            this._position = end < 0 ? position : end;
            return string.Join(".", labels);
        }
    }
}
