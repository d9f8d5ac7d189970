/*
 * Carries a device's level reading as a live-feed message with code 'R': the device IP, zone ID,
 * point and value, all required when parsing and stored in a wrapped MeterMessage. MessageString
 * writes the whole numbers with the invariant culture, so the text does not change with the
 * machine's locale. Equals matches readings by their source rather than their level.
 */
using System.Globalization;
using System.Text;
using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed.FeedMessages {
   public sealed class LiveMeterMessage : LiveFeedMessage<MeterMessage> {
      public LiveMeterMessage() { }
      public LiveMeterMessage(MeterMessage msg) : base(msg) { }

      internal LiveMeterMessage(string message)
         : base(message) {
         // Not optional
         // - Device IP
         var att = AttValue('D');
         if (att?.Length == 0) throw new LiveFeedMissingAttributesException("D");
         IP = att;

         // - Zone ID
         att = AttValue('Z');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("Z");
         ZoneID = int.Parse(att);

         // - Point
         att = AttValue('P');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("P");
         Point = att;

         // - Value
         att = AttValue('V');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("V");
         Value = int.Parse(att);
      }

      protected override char MessageCode => 'R';

      /// <summary>
      /// Gets/Sets the IP address of the device that sent this level message.
      /// </summary>
      public string IP {
         get => Message.IP;
         set => Message.IP = value;
      }

      /// <summary>
      /// Gets/Sets the zone ID on the device that produced this level message.
      /// </summary>
      public int ZoneID {
         get => Message.ZoneID;
         set => Message.ZoneID = value;
      }

      /// <summary>
      /// Gets/Sets the reporting level, 0-5.
      /// </summary>
      public int Value {
         get => Message.Value;
         set => Message.Value = value;
      }

      /// <summary>
      /// Gets/Sets the point this level message applies to ("Tx" or "Pg")
      /// </summary>
      public string Point {
         get => Message.Point;
         set => Message.Point = value;
      }

      public override string DebugString {
         get {
            var dbgTxt = new StringBuilder();
            dbgTxt.AppendLine(DebugDivider);
            dbgTxt.AppendLine("        METER MESSAGE");

            dbgTxt.Append("Device IP: ").AppendLine(IP);
            dbgTxt.Append("Zone ID: ").AppendLine(ZoneID.ToString(CultureInfo.InvariantCulture));
            dbgTxt.Append("Point: ").AppendLine(Point);
            dbgTxt.Append("Value: ").AppendLine(Value.ToString(CultureInfo.InvariantCulture));
            dbgTxt.AppendLine(DebugDivider);
            return dbgTxt.ToString();
         }
      }

      public override string MessageString {
         get {
            ClearAttributes();
            // A null or blank IP or Point is dropped by AddAttribute, and such text cannot be
            // parsed back, because the constructor requires 'D' and 'P'.
            AddAttribute('D', IP);
            AddAttribute('Z', ZoneID.ToString(CultureInfo.InvariantCulture));
            AddAttribute('P', Point);
            AddAttribute('V', Value.ToString(CultureInfo.InvariantCulture));
            return base.MessageString;
         }
      }

      public bool Equals(LiveMeterMessage source) {
         // Compares IP, ZoneID and Point but not Value, so two readings of the same point at
         // levels 2 and 4 are equal. It overloads rather than overrides object.Equals, so it is
         // used only where called directly with a LiveMeterMessage.
         return (source.IP == IP && source.ZoneID == ZoneID && source.Point == Point);
      }
   }
}
