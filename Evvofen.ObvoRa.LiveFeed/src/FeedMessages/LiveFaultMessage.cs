using System;
using System.Globalization;
using System.Text;
using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed.FeedMessages {
   /// <summary>
   /// Fault message with code 'F'. Parsing requires '#', 'T', 'I', 'V', 'F', 'L' and 'S'; 'D', 'U'
   /// and 'O' may be missing.
   /// </summary>
   public class LiveFaultMessage : LiveFeedMessage<FaultMessage> {
      #region Constructors

      /// <summary>
      /// LiveFaultMessage constructor (default).
      /// </summary>
      public LiveFaultMessage() { }
      /// <summary>
      /// Wraps an existing FaultMessage. Attributes are built only when MessageString is read.
      /// </summary>
      public LiveFaultMessage(FaultMessage msg) : base(msg) { }


      internal LiveFaultMessage(string message)
         : base(message) {
         // Not optional
         // - Fault Number
         var att = AttValue('#');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("#");
         // ushort.Parse accepts 0 to 65535. A larger or negative number throws OverflowException.
         FaultNumber = ushort.Parse(att);

         // - Description 
         att = AttValue('D');
         // The description is not required and may be empty.
         Description = att;

         // - Type
         att = AttValue('T');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("T");
         FaultType = ushort.Parse(att);

         // - Fault ID
         att = AttValue('I');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("I");
         // uint.Parse accepts 0 to 4294967295.
         FaultID = uint.Parse(att);

         // - Device ID
         att = AttValue('V');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("V");
         DeviceID = uint.Parse(att);

         // - First Occurrence
         att = AttValue('F');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("F");
         // Parsed with the invariant culture to match MessageString. That format holds whole
         // seconds only, so fractions of a second are lost on a round trip.
         FirstOccurrence = DateTime.Parse(att, CultureInfo.InvariantCulture);

         // - Last Occurrence
         att = AttValue('L');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("L");
         LastOccurrence = DateTime.Parse(att, CultureInfo.InvariantCulture);

         // - Is Faulted?
         att = AttValue('S');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("S");
         Faulted = bool.Parse(att);

         // - Supressed?
         att = AttValue('U');
         // When 'U' is absent, Suppressed keeps whatever the FaultMessage already holds.
         if (att.Length > 0) Suppressed = bool.Parse(att);

         // Options
         // - Optional
         att = AttValue('O');
         // short.Parse accepts -32768 to 32767. When 'O' is absent, Optional keeps the
         // FaultMessage's value.
         if (att.Length > 0) Optional = short.Parse(att);
      }
      #endregion

      /// <summary>
      ///	Gets/Sets the fault ID.
      /// </summary>
      public uint FaultID
      {
         get => Message.FaultID;
         set => Message.FaultID = value;
      }

      /// <summary>
      /// Gets/Sets the fault number.
      /// </summary>
      public ushort FaultNumber
      {
         get => Message.FaultNumber;
         set => Message.FaultNumber = value;
      }

      /// <summary>
      /// Gets/Sets the device's ID.
      /// </summary>
      public uint DeviceID
      {
         get => Message.DeviceID;
         set => Message.DeviceID = value;
      }

      /// <summary>
      ///	Gets/Sets the fault type, as described in the Fault class.
      ///	Since it isn't indexable (i.e. doesn't have an ID) it is used as a category.
      /// </summary>
      public ushort FaultType
      {
         get => Message.FaultType;
         set => Message.FaultType = value;
      }

      /// <summary>
      ///	Gets/Sets the fault description.
      /// </summary>
      public string Description
      {
         get => Message.Description;
         set => Message.Description = value;
      }

      /// <summary>
      ///	Gets/Sets the time of the first occurence of this fault.
      /// </summary>
      public DateTime FirstOccurrence
      {
         get => Message.FirstOccurrence;
         set => Message.FirstOccurrence = value;
      }

      /// <summary>
      ///	Gets/Sets the time of the last occurrence of this fault.
      /// </summary>
      public DateTime LastOccurrence
      {
         get => Message.LastOccurrence;
         set => Message.LastOccurrence = value;
      }

      /// <summary>
      ///	True if the device is faulted, false if not.
      /// </summary>
      public bool Faulted
      {
         get => Message.Faulted;
         set => Message.Faulted = value;
      }

      /// <summary>
      ///	Gets/Sets the optional attribute of this fault (if applicable).
      /// </summary>
      public short? Optional
      {
         get => Message.Optional;
         set => Message.Optional = value;
      }

      /// <summary>
      ///	True if this device's fault is supressed, false if not.
      /// </summary>
      public bool Suppressed
      {
         get => Message.Suppressed;
         set => Message.Suppressed = value;
      }

      public override string DebugString {
         get {
            var debugInfo = new StringBuilder();
            debugInfo.AppendLine(DebugDivider);
            debugInfo.AppendLine("        FAULT MESSAGE");
            debugInfo.Append("Faulted: ").Append(Faulted).AppendLine();
            debugInfo.Append("Suppressed: ").Append(Suppressed).AppendLine();
            debugInfo.Append("Fault ID: ").Append(FaultID).AppendLine();
            debugInfo.Append("Fault Type: ").Append(FaultType).AppendLine();
            debugInfo.Append("Fault Number: ").Append(FaultNumber).AppendLine();
            debugInfo.Append("Device ID: ").Append(DeviceID).AppendLine();
            debugInfo.Append("Description: ").AppendLine(Description);
            debugInfo.Append("First Occurrence: ").AppendLine(FirstOccurrence.ToString(CultureInfo.InvariantCulture));
            debugInfo.Append("Last Occurrence: ").AppendLine(LastOccurrence.ToString(CultureInfo.InvariantCulture));
            debugInfo.Append("Optional: ").Append(Optional).AppendLine();
            debugInfo.AppendLine(DebugDivider);
            return debugInfo.ToString();
         }
      }

      public override string MessageString {
         get {
            ClearAttributes();
            // Every required attribute is written from a non-nullable value, so the output always
            // carries it; only 'D' drops out when blank. 'U' is always written, although parsing
            // treats it as optional.
            AddAttribute('#', FaultNumber.ToString());
            AddAttribute('D', Description);
            AddAttribute('T', FaultType.ToString());
            AddAttribute('I', FaultID.ToString());
            AddAttribute('V', DeviceID.ToString());
            AddAttribute('F', FirstOccurrence.ToString(CultureInfo.InvariantCulture));
            AddAttribute('L', LastOccurrence.ToString(CultureInfo.InvariantCulture));
            AddAttribute('S', Faulted.ToString());
            AddAttribute('U', Suppressed.ToString());
            // 'O' is written only when set, matching its optional parse.
            if (Optional != null)
               AddAttribute('O', Optional.ToString());
            return base.MessageString;
         }
      }

      protected override char MessageCode => 'F';
   }
}
