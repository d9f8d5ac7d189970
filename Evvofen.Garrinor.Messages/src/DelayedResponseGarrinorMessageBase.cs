/*
 * Sends a reply to a received message in the background, either at once or after a delay scaled by
 * the device ID, depending on ResponseBehavior. The reply goes through the inherited Respond, so
 * it carries this message's MessageNum and the response flag.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.Garrinor.Messages
{
    public abstract class DelayedResponseGarrinorMessageBase<TResponse> : GarrinorMessageBase<TResponse>
        where TResponse : class, IGarrinorMessage
    {
        static readonly ushort ResponseDelayMultiplier = 10;
        public ResponseBehaviors ResponseBehavior { get; set; }


        public Task RespondAsRequested(string ip, TResponse response, ushort deviceId)
        {
            // With DoNotRespond the caller gets null, not a completed task, so it must check for
            // null before awaiting.
            if (ResponseBehavior == ResponseBehaviors.DoNotRespond)
                return null;
            // The delay is the device ID times 10 ms, so device 5 waits 50 ms and device 0 replies
            // at once.
            int millisToDelay = (ResponseBehavior == ResponseBehaviors.DelayedResponse)
                ? (deviceId*DelayedResponseGarrinorMessageBase<TResponse>.ResponseDelayMultiplier)
                : 0;
            return Task.Factory.StartNew(() =>
                                         {
                                             Thread.Sleep(millisToDelay);
                                             Respond(ip, response);
                                         });
        }
    }
}
