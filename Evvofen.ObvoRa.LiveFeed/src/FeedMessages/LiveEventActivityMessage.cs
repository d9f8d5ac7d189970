/*
 * Carries an event's ID, state and optional description as a live-feed message with code 'E',
 * stored in a wrapped EventActivityMessage. Parsing reads the attributes 'I', 'S' and 'D' from the
 * base class's list. MessageString rebuilds that list from the properties and lets the base class
 * frame it.
 */
using System.Text;
using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed.FeedMessages {
   public class LiveEventActivityMessage : LiveFeedMessage<EventActivityMessage> {
      public LiveEventActivityMessage(EventActivityMessage msg) : base(msg) { }

      #region Constructors

      internal LiveEventActivityMessage(string message)
         : base(message) {
         // not optional attributes

         // - Event ID
         var att = AttValue('I');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("I");
         // int.Parse throws on text such as "12a" or on values outside the int range.
         EventId = int.Parse(att);

         // - Event State
         att = AttValue('S');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("S");
         EventState = att;

         // optional attributes
         // - Event Description
         att = AttValue('D');
         // A missing description leaves EventDescription as the new EventActivityMessage set it.
         if (att.Length > 0) EventDescription = att;
      }

      /// <summary>
      /// Create a LiveEventActivityMessage with no content, to be used in a
      /// named array and interpreted later.
      /// </summary>
      public LiveEventActivityMessage() {
      }

      #endregion

      public int EventId
      {
         get => Message.EventId;
         set => Message.EventId = value;
      }

      public string EventDescription
      {
         get => Message.EventDecription;
         set => Message.EventDecription = value;
      }

      public string EventState
      {
         get => Message.EventState;
         set => Message.EventState = value;
      }

      public override string DebugString {
         get {
            var debugInfo = new StringBuilder();
            debugInfo.AppendLine(DebugDivider);
            debugInfo.AppendLine("        EVENT ACTIVITY MESSAGE");
            debugInfo.Append("Event ID: ").Append(EventId).AppendLine();
            debugInfo.Append("Event Description: ").Append(EventDescription).AppendLine();
            debugInfo.Append("Event State: ").AppendLine(EventState);
            debugInfo.AppendLine(DebugDivider);
            return debugInfo.ToString();
         }
      }

      /// <summary>
      /// Gets/Sets the MessageString of this message.
      /// </summary>
      public override string MessageString {
         get {
            ClearAttributes();
            // EventId is always written, even when it is zero; a null or blank state or
            // description is silently dropped by AddAttribute.
            AddAttribute('I', EventId.ToString());
            AddAttribute('S', EventState);
            AddAttribute('D', EventDescription);
            return base.MessageString;
         }
      }

      protected override char MessageCode => 'E';
   }
}
