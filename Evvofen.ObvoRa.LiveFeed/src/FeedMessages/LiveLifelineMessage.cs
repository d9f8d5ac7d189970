/*
 * Represents a lifeline status message with code 'L', holding a required system number and three
 * optional flags in a wrapped LifelineMessage. The flags are nullable so that "not reported"
 * survives a round trip. The string constructor sets them to null before reading 'V', 'M' and 'S',
 * and MessageString writes each flag only when it has a value.
 */
using System.Text;
using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed.FeedMessages {
   public class LiveLifelineMessage : LiveFeedMessage<LifelineMessage> {
      #region Constructors

      /// <summary>
      /// Default constructor, all properties unset.
      /// </summary>
      public LiveLifelineMessage() {
         // Null here means the flag was not reported; MessageString then omits it.
         CurrentlyMonitoring = null;
         VacsActive = null;
         PollStatus = null;
      }

      public LiveLifelineMessage(LifelineMessage msg) : base(msg) { }

      /// <summary>
      /// Constructor using a formatted message string.
      /// </summary>
      /// <param name="message">message-formatted string</param>
      internal LiveLifelineMessage(string message)
         : base(message) {
         // Reset before parsing so that an absent attribute reads back as null rather than
         // whatever the new LifelineMessage held.
         CurrentlyMonitoring = null;
         VacsActive = null;
         PollStatus = null;
         // not optional attributes

         // - System Number
         var att = AttValue('#');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException();
         SystemNumber = int.Parse(att);

         // attributes with a state
         // - VACS Active
         att = AttValue('V');
         // bool.Parse accepts "True" or "False" in any case; any other non-empty value throws
         // rather than leaving the flag null.
         if (att.Length > 0) VacsActive = bool.Parse(att);
         // - Monitoring Active
         att = AttValue('M');
         if (att.Length > 0) CurrentlyMonitoring = bool.Parse(att);
         // - Poll Status
         att = AttValue('S');
         if (att.Length > 0) PollStatus = bool.Parse(att);
      }

      #endregion

      public int SystemNumber
      {
         get => Message.SystemNumber;
         set => Message.SystemNumber = value;
      }

      public bool? CurrentlyMonitoring
      {
         get => Message.CurrentlyMonitoring;
         set => Message.CurrentlyMonitoring = value;
      }

      public bool? VacsActive
      {
         get => Message.VacsActive;
         set => Message.VacsActive = value;
      }

      public bool? PollStatus
      {
         get => Message.PollStatus;
         set => Message.PollStatus = value;
      }

      public override string DebugString {
         get {
            var dbgTxt = new StringBuilder();
            dbgTxt.AppendLine(DebugDivider);
            dbgTxt.AppendLine("        LIFELINE MESSAGE");
            dbgTxt.Append("System Number: ").Append(SystemNumber).AppendLine();
            dbgTxt.Append("Currently Monitoring: ").Append(CurrentlyMonitoring).AppendLine();
            dbgTxt.Append("VACS Active: ").Append(VacsActive).AppendLine();
            dbgTxt.Append("Poll Status: ").Append(PollStatus).AppendLine();
            dbgTxt.AppendLine(DebugDivider);
            return dbgTxt.ToString();
         }
      }

      public override string MessageString {
         get {
            ClearAttributes();
            // For SystemNumber 3 with only VacsActive set to false, the attributes are
            // "#3;VFalse"; a false flag is still written, and only null is skipped.
            AddAttribute('#', SystemNumber.ToString());
            if (CurrentlyMonitoring != null) AddAttribute('M', CurrentlyMonitoring.Value.ToString());
            if (VacsActive != null) AddAttribute('V', VacsActive.Value.ToString());
            if (PollStatus != null) AddAttribute('S', PollStatus.Value.ToString());
            return base.MessageString;
         }
      }

      protected override char MessageCode => 'L';
   }
}
