/*
 * Holds a BOOTP/DHCP message split into its fixed header fields, magic cookie and trailing
 * options. Create reads the fields from a received byte array in wire order. BuildDataStructure
 * writes them back in the same order, appending each through AddOptionElement, so the field order
 * in both methods must stay matched. Options are whatever bytes follow the first 240.
 */
using System;
using System.IO;

namespace Evvofen.ObvoRa.Devices
{
    internal struct DhcpPayload
    {
        /// <summary>
        /// 240 is the fixed header (4 single bytes plus 4+2+2+4+4+4+4+16+64+128 = 236 bytes)
        /// followed by the 4-byte magic cookie; everything after it is options.
        /// </summary>
        public const int OptionOffset = 240;
        public byte DOp;
        public byte DHtype;
        public byte DHlen;
        public byte DHops;

        public byte[] DXid;
        public byte[] DSecs;
        public byte[] DFlags;
        public byte[] DCiaddr;
        public byte[] DYiaddr;
        public byte[] DSiaddr;
        public byte[] DGiaddr;
        public byte[] DChaddr;
        public byte[] DSname;
        public byte[] DFile;
        public byte[] MCookie;
        public byte[] DOptions;

        public static DhcpPayload Create(byte[] data)
        {
            // Starts from default so that fields not reached stay null or zero if reading stops
            // early.
            DhcpPayload returnPacket = default(DhcpPayload);

            BinaryReader reader = null;

            MemoryStream stream = new MemoryStream(data, 0, data.Length);

            try
            {
                reader = new BinaryReader(stream);

                returnPacket.DOp = reader.ReadByte();
                returnPacket.DHtype = reader.ReadByte();
                returnPacket.DHlen = reader.ReadByte();
                returnPacket.DHops = reader.ReadByte();
                returnPacket.DXid = reader.ReadBytes(4);
                returnPacket.DSecs = reader.ReadBytes(2);
                returnPacket.DFlags = reader.ReadBytes(2);
                returnPacket.DCiaddr = reader.ReadBytes(4);
                returnPacket.DYiaddr = reader.ReadBytes(4);
                returnPacket.DSiaddr = reader.ReadBytes(4);
                returnPacket.DGiaddr = reader.ReadBytes(4);
                returnPacket.DChaddr = reader.ReadBytes(16);
                returnPacket.DSname = reader.ReadBytes(64);
                returnPacket.DFile = reader.ReadBytes(128);
                returnPacket.MCookie = reader.ReadBytes(4);

                // Option length is derived from the total, e.g. a 300-byte packet leaves 60 option
                // bytes. Input shorter than 240 bytes gives a negative count, which ReadBytes
                // rejects, so the catch returns the fields read so far with DOptions null.
                returnPacket.DOptions = reader.ReadBytes(data.Length - OptionOffset);
                return returnPacket;
            }
            catch
            {
                // Any read failure is swallowed; callers get a partially filled packet rather than
                // an exception.
                return returnPacket;
            }
            finally
            {
                stream.Dispose();
                reader?.Dispose();
            }
        }

        public byte[] BuildDataStructure()
        {
            // Starts empty and grows by one field per call, so the result length is the sum of all
            // field lengths, e.g. 240 plus the option bytes when every field has its standard
            // size.
            var dataStructure = new byte[] { };

            AddOptionElement(new byte[] { DOp }, ref dataStructure);
            AddOptionElement(new byte[] { DHtype }, ref dataStructure);
            AddOptionElement(new byte[] { DHlen }, ref dataStructure);
            AddOptionElement(new byte[] { DHops }, ref dataStructure);
            AddOptionElement(DXid, ref dataStructure);
            AddOptionElement(DSecs, ref dataStructure);
            AddOptionElement(DFlags, ref dataStructure);
            AddOptionElement(DCiaddr, ref dataStructure);
            AddOptionElement(DYiaddr, ref dataStructure);
            AddOptionElement(DSiaddr, ref dataStructure);
            AddOptionElement(DGiaddr, ref dataStructure);
            AddOptionElement(DChaddr, ref dataStructure);
            AddOptionElement(DSname, ref dataStructure);
            AddOptionElement(DFile, ref dataStructure);
            AddOptionElement(MCookie, ref dataStructure);
            AddOptionElement(DOptions, ref dataStructure);

            return dataStructure;
        }

        /// <summary>
        /// Appends fromValue to the end of targetArray by resizing it to the combined length and
        /// copying into the tail. A 4-byte array followed by a 2-byte one yields 6 bytes, with the
        /// second array at offsets 4 and 5. A null targetArray is treated as empty.
        /// </summary>
        private void AddOptionElement(byte[] fromValue, ref byte[] targetArray)
        {
            try
            {
                if (targetArray != null)
                {
                    Array.Resize(ref targetArray, targetArray.Length + fromValue.Length);
                }
                else
                {
                    Array.Resize(ref targetArray, fromValue.Length);
                }

                Array.Copy(fromValue, 0, targetArray, targetArray.Length - fromValue.Length, fromValue.Length);
            }
            catch (Exception ex)
            {
                // Errors, such as a null fromValue, are only written to the console. targetArray
                // is left unchanged, so the next field is still appended.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
