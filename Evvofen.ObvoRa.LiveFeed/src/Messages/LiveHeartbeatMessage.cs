/*
 * Frame with code 'H' and no typed fields; the base class keeps whatever attributes it carried and
 * writes them out again.
 */
namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    public class LiveHeartbeatMessage : LiveFeedMessage
    {
        public LiveHeartbeatMessage()
        {
        }
        public LiveHeartbeatMessage(string messageString) : base(messageString)
        {
        }
        protected override char MessageCode => 'H';
    }
}
