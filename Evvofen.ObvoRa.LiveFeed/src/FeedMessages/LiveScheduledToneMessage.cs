/*
 * Carries a scheduled tone's ID, template ID, bell status and time as a live-feed message with
 * code 'T', stored in a wrapped ScheduledToneMessage. Every attribute is optional when parsing:
 * blank values are skipped and leave the wrapped message's own values in place. Status travels as
 * its integer value and Time in invariant-culture form, so both read back through the parsing used
 * here.
 */
using System;
using System.Globalization;
using System.Text;
using Evvofen.ObvoRa.LiveFeed.Messages;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.LiveFeed.FeedMessages {
   public class LiveScheduledToneMessage : LiveFeedMessage<ScheduledToneMessage> {
      internal LiveScheduledToneMessage(string message) :
         base(message) {
         // optional attributes
         // - Tone ID
         var att = AttValue('I');
         if (!string.IsNullOrWhiteSpace(att)) ToneID = int.Parse(att);

         // - Template ID
         att = AttValue('P');
         if (!string.IsNullOrWhiteSpace(att)) TemplateID = int.Parse(att);

         // - Status
         att = AttValue('A');
         // A cast from int accepts any integer, named member or not, and keeps it as the status.
         if (!string.IsNullOrWhiteSpace(att)) Status = (BellStatus) int.Parse(att);

         // - Time
         att = AttValue('T');
         if (!string.IsNullOrWhiteSpace(att)) Time = DateTime.Parse(att, CultureInfo.InvariantCulture);
      }
      public LiveScheduledToneMessage(ScheduledToneMessage msg) : base(msg) { }

      #region Constructors

      /// <summary>
      /// Create a LiveScheduledToneMessage with no content, to be used in a
      /// named array and interpreted later.
      /// </summary>
      public LiveScheduledToneMessage() {
         // MessageString always emits 'A' and 'T', so an empty message writes status 0 and
         // DateTime.MinValue.
         ToneID = null;
         TemplateID = null;
         Status = 0;
         Time = DateTime.MinValue;
      }

      #endregion

      public int? ToneID
      {
         get => Message.ToneID;
         set => Message.ToneID = value;
      }

      public int? TemplateID
      {
         get => Message.TemplateID;
         set => Message.TemplateID = value;
      }

      public BellStatus Status
      {
         get => Message.Status;
         set => Message.Status = value;
      }

      public DateTime Time
      {
         get => Message.Time;
         set => Message.Time = value;
      }

      public override string DebugString {
         get {
            var info = new StringBuilder();
            info.AppendLine(DebugDivider);
            info.AppendLine("        DEBUG MESSAGE");
            info.Append("TemplateID: ").Append(TemplateID).AppendLine();
            info.Append("ToneID: ").Append(ToneID).AppendLine();
            info.Append("Status: ").Append(Status).AppendLine();
            info.Append("Time: ").AppendLine(Time.ToString(CultureInfo.InvariantCulture));
            info.AppendLine(DebugDivider);
            return info.ToString();
         }
      }

      public override string MessageString {
         get {
            ClearAttributes();
            if (ToneID != null) AddAttribute('I', ToneID.ToString());
            if (TemplateID != null) AddAttribute('P', TemplateID.ToString());
            // Status is written as a number, so a status of 2 becomes "A2", matching the integer
            // parse in the constructor.
            AddAttribute('A', ((int)Status).ToString());
            AddAttribute('T', Time.ToString(CultureInfo.InvariantCulture));
            return base.MessageString;
         }
      }

      protected override char MessageCode => 'T';
   }
}
