/*
 * Builds and parses a display text message, object 0x1200, message 0x0002, with GenericResponse.
 * The payload is, in order: priority, a panel byte whose top bit is Defer, the deferred message
 * ID, format, hold time, text size, routing type, a counted zone or sign list, and UTF-8 text with
 * a two-byte length. SetFields reads the same order and stops without error where the buffer runs
 * out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.VisualController
{
    public class DisplayDeferTextMessage : EmptyGarrinorMessageBase<GenericResponse>
    {
        public enum MessageFormat : ushort
        {
            TextMessage = 0x0000,
            PreMadeFile = 0x0001,
            HtmlStream = 0x0002,
            FlashModule = 0x0003
        }

        public enum RoutingTypes : byte
        {
            ZoneNumbers = 0x00,
            SignIds = 0x01
        }

        public override ushort ObjectID => 0x1200;

        public override ushort MessageID => 0x0002; //2; 0x8002 for response.

        public byte Priority { get; set; }

        public byte PanelNumber { get; set; }

        public bool Defer { get; set; }

        public ushort DeferredMessageID { get; set; }

        public MessageFormat Format { get; set; } = MessageFormat.HtmlStream;

        public TimeSpan MessageHoldTime { get; set; }

        public byte TextSize { get; set; }

        public RoutingTypes RoutingType { get; set; }

        public List<byte> ZoneOrSignList { get; set; }

        public string TextMessage { get; set; }

        public override byte[] GetFields()
        {
            var msgArr = new List<byte> {Priority};
            // PanelNumber must fit in 7 bits, because bit 7 carries Defer and SetFields masks it
            // off.
            msgArr.Add(Defer ? (byte) (0x80 | PanelNumber ): (byte) (0x7F & PanelNumber)); 
            msgArr.AddRange(BitConverter.GetBytes(DeferredMessageID));
            msgArr.AddRange(BitConverter.GetBytes((ushort)Format));
            // The hold time is sent in sixtieths of a second, so 2 s becomes 120. The 16-bit field
            // holds at most 65535, about 1092 s.
            msgArr.AddRange(BitConverter.GetBytes((ushort)(MessageHoldTime.TotalSeconds*60)));
            msgArr.Add(TextSize);
            msgArr.Add((byte) RoutingType);
            // The list count is a single byte.
            msgArr.Add((byte) ZoneOrSignList.Count);
            msgArr.AddRange(ZoneOrSignList); 
            byte[] txt = Encoding.UTF8.GetBytes(TextMessage);
            // The prefix is the UTF-8 byte count, not the character count, so "é" counts as 2.
            msgArr.AddRange(BitConverter.GetBytes((ushort)(txt.Length)));
            msgArr.AddRange(txt);
            return msgArr.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            // 11 is the ten fixed bytes plus the list count; shorter input changes nothing.
            if (fields.Length < 11)
            { return; }

            int pos = 0;
            Priority = fields[pos]; pos++;
            PanelNumber = (byte)(fields[pos] & 0x7F);
            Defer = (fields[pos] & 0x80) != 0;
            pos++;
            DeferredMessageID = BitConverter.ToUInt16(fields, pos); pos += 2;
            Format = (MessageFormat)BitConverter.ToUInt16(fields, pos); pos += 2;
            ushort secs = BitConverter.ToUInt16(fields, pos);
            MessageHoldTime = TimeSpan.FromSeconds(secs/60.0);
            pos += 2;
            TextSize = fields[pos]; pos++;
            RoutingType = (RoutingTypes)fields[pos]; pos++;
            ZoneOrSignList = new List<byte>();
            byte zoneOrSignCount = fields[pos]; pos++;
            // A list cut short by the end of the buffer keeps only the bytes present.
            for (int i = 0; i < zoneOrSignCount && pos < fields.Length; i++)
            {
                ZoneOrSignList.Add(fields[pos]);
                pos ++;
            }
            //TextMessage length is geven in next 2 bytes.
            if (fields.Length < pos + 2)
            { return; }
            ushort msgLen = BitConverter.ToUInt16(fields, pos); pos += 2;
            // The length is clamped to what remains, so a declared 20 with 5 bytes left reads 5
            // bytes.
            TextMessage = Encoding.UTF8.GetString(fields, pos, Math.Min(msgLen, fields.Length - pos));
        }
    }
}
