using System.Text;
using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed.FeedMessages {
   /// <summary>
   /// Monitoring test message with code 'M'. 'D', 'Z' and 'Q' are required; 'N', 'S' and 'T' are
   /// optional.
   /// </summary>
   public class LiveMonTestMessage : LiveFeedMessage<MonTestMessage> {

      public LiveMonTestMessage(MonTestMessage msg) : base(msg) { }

      internal LiveMonTestMessage(string message)
         : base(message) {
         // Required attributes
         // - Device ID
         var att = AttValue('D');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("D");
         DeviceID = int.Parse(att);

         // - Zone ID 
         att = AttValue('Z');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("Z");
         ZoneID = int.Parse(att);

         // - Sequence number
         att = AttValue('Q');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("Q");
         // byte.Parse accepts 0 to 255; a larger value throws OverflowException.
         Sequence = byte.Parse(att);

         // Options
         // - Point Name
         att = AttValue('N');
         // An absent point name keeps whatever the MonTestMessage already holds.
         if (att.Length > 0) PointName = att;

         // - Set Value
         att = AttValue('S');
         // Null means no value was sent. double.Parse here and ToString in MessageString both use
         // the current culture, so both ends must share its decimal separator.
         if (att.Length == 0) SetValue = null;
         else SetValue = double.Parse(att);

         // - Test Value
         att = AttValue('T');
         if (att.Length == 0) TestValue = null;
         else TestValue = double.Parse(att);
      }

      #region Constructors

      /// <summary>
      /// Default constructor, all properties unset.
      /// </summary>
      public LiveMonTestMessage() { }

      #endregion


      /// <summary>
      ///	Gets/Sets the name of the fault that this message updates.
      /// </summary>
      public string PointName
      {
         get => Message.PointName;
         set => Message.PointName = value;
      }

      /// <summary>
      /// Gets/Sets the ZoneID for the current Mon/Test message.
      /// </summary>
      public int ZoneID
      {
         get => Message.ZoneID;
         set => Message.ZoneID = value;
      }

      /// <summary>
      /// The device ID of the device.
      /// </summary>
      public int DeviceID
      {
         get => Message.DeviceID;
         set => Message.DeviceID = value;
      }

      /// <summary>
      ///	Gets/Sets the sequence this message belongs to.
      /// </summary>
      public byte Sequence
      {
         get => Message.Sequence;
         set => Message.Sequence = value;
      }

      /// <summary>
      /// Gets/Sets the test value contained in this Mon/Test message.
      /// </summary>
      public double? TestValue
      {
         get => Message.TestValue;
         set => Message.TestValue = value;
      }

      /// <summary>
      /// Gets/Sets the set value contained in this Mon/Test message.
      /// </summary>
      public double? SetValue
      {
         get => Message.SetValue;
         set => Message.SetValue = value;
      }

      public override string DebugString {
         get {
            var debugInfo = new StringBuilder();
            debugInfo.AppendLine(DebugDivider);
            debugInfo.AppendLine("        MON/TEST MESSAGE");
            debugInfo.Append("Device ID: ").Append(DeviceID).AppendLine();
            debugInfo.Append("Sequence: ").Append(Sequence).AppendLine();
            debugInfo.Append("Point Name: ").AppendLine(PointName);
            debugInfo.Append("Zone ID: ").Append(ZoneID).AppendLine();
            debugInfo.Append("Test Value: ").Append(TestValue).AppendLine();
            debugInfo.Append("Set Value: ").Append(SetValue).AppendLine();
            debugInfo.AppendLine(DebugDivider);
            return debugInfo.ToString();
         }
      }

      public override string MessageString {
         get {
            // The write order differs from the parse order, which does not matter because lookup
            // is by code. Null values and a blank point name are left out.
            ClearAttributes();
            AddAttribute('Z', ZoneID.ToString());
            AddAttribute('Q', Sequence.ToString());
            if (TestValue != null) AddAttribute('T', TestValue.ToString());
            if (SetValue != null) AddAttribute('S', SetValue.ToString());
            AddAttribute('D', DeviceID.ToString());
            AddAttribute('N', PointName);
            return base.MessageString;
         }
      }

      protected override char MessageCode => 'M';
   }
}
