/*
 * Assembly-internal frame with code 'N' and no typed fields; the base class keeps its attributes
 * and writes them out again.
 */
namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    internal class LiveInternalMessage : LiveFeedMessage
    {
        internal LiveInternalMessage()
        {
        }
        internal LiveInternalMessage(string message)
            : base(message)
        {
        }

        protected override char MessageCode => 'N';
    }
}
