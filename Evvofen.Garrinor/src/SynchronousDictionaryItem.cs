/*
 * Holds the state of one attempt in SendMessageWithRetries. The first reply is stored and the
 * shared event set, while Cleanup sets the same event and IsBeingDestroyed so the waiting sender
 * stops retrying.
 */
using System.Threading;

namespace Evvofen.Garrinor
{
    internal class SynchronousDictionaryItem : IResponse
    {
        public EventWaitHandle EventWaitHandle { get; set; }
        public ResponseMessage ResponseMessage { get; set; }
        public bool IsBeingDestroyed { get; set; }

        public void MessageReceived(string responseIP, ResponseMessage responseMessage)
        {
            if ( this.EventWaitHandle.WaitOne( 0 ) ) // If this event is already set, then don't do anything with it.
                return;

            if ( this.ResponseMessage == null )
                this.ResponseMessage = responseMessage;
            this.EventWaitHandle.Set( );
        }

        public void Cleanup()
        {
            this.IsBeingDestroyed = true;
            this.EventWaitHandle.Set();
        }
    }
}
