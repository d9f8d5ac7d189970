using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed.FeedMessages {
   /// <summary>
   /// Heartbeat with code 'H' and no attributes of its own; an empty one reads as STX "H[]" ETX.
   /// </summary>
   public class LiveHeartbeatMessage : LiveFeedMessage<HeartbeatMessage> {
      public LiveHeartbeatMessage() { }

      public LiveHeartbeatMessage(string messageString) : base(messageString) { }

      protected override char MessageCode => 'H';
   }

   /// <summary>
   /// Internal message with code 'N'. Its attributes are kept but not mapped to properties.
   /// </summary>
   internal class LiveInternalMessage : LiveFeedMessage<InternalMessage> {
      #region Constructors

      /// <summary>
      /// Create a LiveInternalMessage with no content, to be used in a
      /// named array and interpreted later.
      /// </summary>
      internal LiveInternalMessage() { }

      internal LiveInternalMessage(string message) : base(message) { }

      #endregion

      protected override char MessageCode => 'N';
   }
}
