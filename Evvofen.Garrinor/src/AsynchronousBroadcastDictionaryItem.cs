/*
 * Runs one broadcast exchange on its own task. It resends the same numbered message until the
 * retries run out or the item is cancelled, and collects every reply passed to MessageReceived. It
 * then hands the list to the handler on a thread-pool task, unless Cleanup has marked the item as
 * destroyed. The onComplete continuation lets the talker drop its dictionary entry once the send
 * task ends.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.Garrinor
{
    internal class AsynchronousBroadcastDictionaryItem : IResponse
    {
        public readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();
        private readonly Task sendTask;
        private readonly List<Tuple<string, ResponseMessage>> responses = new List<Tuple<string, ResponseMessage>>();
        private bool isBeingDestroyed;

        public AsynchronousBroadcastDictionaryItem( GarriNorServiceTalker currentTalker, bool returnAfterFirstResponse, TimeSpan timeout, int retries, string ip, ushort objectID, ushort messageID, ushort messageNumber, byte[] fields, Action<ushort, List<Tuple<string, ResponseMessage>>, object> handler, object state, Action<Task> onComplete )
        {
            this.isBeingDestroyed = false;
            this.ReturnAfterFirstResponse = returnAfterFirstResponse;
            this.sendTask = new Task( () =>
            {
                // With retries 2 and no replies, the loop sends three times and waits up to three
                // timeouts in all; a cancel ends the current wait early.
                while ( retries >= 0 && !this.CancellationTokenSource.Token.IsCancellationRequested )
                {
                    currentTalker.SendMessageWithMessageNumber( ip, objectID, messageID, messageNumber, fields );
                    this.CancellationTokenSource.Token.WaitHandle.WaitOne( timeout );
                    // Any reply collected during a wait ends resending, even when
                    // ReturnAfterFirstResponse is false, so all replies that arrive inside that
                    // wait window are kept.
                    if ( this.responses.Count > 0 )
                        this.CancellationTokenSource.Cancel();
                    retries--;
                }

                // Cleanup sets isBeingDestroyed before it cancels, so a destroyed item never calls
                // handler.
                if ( !this.isBeingDestroyed )
                    Task.Factory.StartNew( () => handler( messageNumber, this.responses, state ) );
            } );

            this.sendTask.ContinueWith( onComplete, TaskContinuationOptions.ExecuteSynchronously );
        }

        private bool ReturnAfterFirstResponse { get; }

        public void StartTask()
        {
            this.sendTask.Start();
        }

        public void StopTask( bool isDestroying )
        {
            if ( isDestroying )
                this.isBeingDestroyed = true;
            this.CancellationTokenSource.Cancel();
            // Polls every 50 ms until the send task leaves Running; an item that was never started
            // stays in Created, so this returns at once.
            while ( this.sendTask.Status == TaskStatus.Running )
                Thread.Sleep( 50 );
        }

        public void MessageReceived( string responseIP, ResponseMessage responseMessage )
        {
            this.responses.Add( new Tuple<string, ResponseMessage>( responseIP, responseMessage ) );
            // This runs on the caller's thread, which is the talker's receive loop, and that loop
            // blocks here until the send task stops.
            if ( this.ReturnAfterFirstResponse )
                this.StopTask( false );
        }

        public void Cleanup()
        {
            this.StopTask( true );
        }
    }
}
