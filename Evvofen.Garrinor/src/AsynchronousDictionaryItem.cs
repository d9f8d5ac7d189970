/*
 * Runs one addressed request on its own task. It sends the numbered message and waits for a reply
 * or the timeout, repeating until the retries run out or MessageReceived cancels it. It then calls
 * handler directly on that task with the first reply, or with null. Cleanup marks the item as
 * destroyed, so handler is skipped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.Garrinor
{
    internal class AsynchronousDictionaryItem : IResponse
    {
        private readonly Task sendTask;
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private bool isBeingDestroyed;

        public AsynchronousDictionaryItem( GarriNorServiceTalker currentTalker, object synchContext, TimeSpan timeout, int retries, string ip, ushort objectID, ushort messageID, ushort messageNumber, byte[] fields, Action<ushort, string, ResponseMessage, object> handler, object state, Action<Task> onComplete )
        {
            this.isBeingDestroyed = false;
            this.sendTask = new Task( () =>
            {
                while ( retries >= 0 && !this.cancellationTokenSource.Token.IsCancellationRequested )
                {
                    try
                    {
                        // The monitor is held for each send and wait and released between
                        // attempts, so other users of the same synchContext can run between
                        // retries.
                        if ( synchContext != null )
                            Monitor.Enter( synchContext );
                        currentTalker.SendMessageWithMessageNumber( ip, objectID, messageID, messageNumber, fields );
                        this.cancellationTokenSource.Token.WaitHandle.WaitOne( timeout );
                        retries--;
                    }
                    finally
                    {
                        if ( synchContext != null )
                            Monitor.Exit( synchContext );
                    }
                }

                if ( this.isBeingDestroyed )
                    return;

                // ResponseMessage is still null here when every attempt timed out.
                handler(messageNumber, ip, this.ResponseMessage, state);
            } );

            this.sendTask.ContinueWith( onComplete, TaskContinuationOptions.ExecuteSynchronously );
        }

        public ResponseMessage ResponseMessage { get; set; }

        public void StartTask()
        {
            this.sendTask.Start();
        }

        /// <summary>
        /// Unlike the broadcast item, every stop counts as destroying and suppresses handler; the
        /// empty loop spins until the task leaves Running.
        /// </summary>
        public void StopTask()
        {
            this.isBeingDestroyed = true;
            this.cancellationTokenSource.Cancel();
            while ( this.sendTask.Status == TaskStatus.Running ){}
        }

        public void MessageReceived( string responseIP, ResponseMessage responseMessage )
        {
            // Replies that arrive after the exchange has ended, whether by an earlier reply or by
            // a stop, are ignored, and only the first reply is kept.
            if ( this.cancellationTokenSource.IsCancellationRequested )
                return;

            if ( this.ResponseMessage == null )
                this.ResponseMessage = responseMessage;

            this.cancellationTokenSource.Cancel();
        }

        public void Cleanup()
        {
            this.StopTask();
        }
    }
}
