using System;
using System.Net.Http;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;

namespace Evvofen.ObvoRa.Devices.TitanOne.Components
{
    /// <summary>
    /// Generic base class for representing a Titan One device component
    /// </summary>
    public abstract class TitanOneComponent
    {
        protected Guid RequestID;

        protected readonly TitanOneConnection Connection;

        protected bool AwaitingResponse
        {
            // A pending request is shown by a non-empty RequestID, and Guid.Empty means idle.
            get => RequestID != Guid.Empty;
            set
            {
                if (value)
                {
                    if (RequestID == Guid.Empty)
                    {
                        // Setting this to true keeps any existing id, so a request already pending
                        // is not replaced.
                        RequestID = Guid.NewGuid();
                    }
                }
                else
                {
                    RequestID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TitanOneComponent"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public TitanOneComponent(TitanOneConnection connection)
        {
            Connection = connection;
            Connection.ReceivedMessage += Connection_ReceivedMessage;
        }


        /// <summary>
        /// Asynchronously sends a message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="awaitResponse">Whether or not to set <see cref="AwaitingResponse"/> to <c>true</c></param>
        /// <returns><c>true</c> if the message was sent, otherwise <c>false</c></returns>
        protected async Task<bool> SendMessageAsync(TitanOneRequestMessage message, bool awaitResponse = false)
        {
            if (awaitResponse)
            {
                // An id already on the message is reused. Otherwise a new one is generated and
                // stamped on the message so the reply carries it back.
                if (message.XRequestID != null) RequestID = message.XRequestID.Value;
                else message.XRequestID = RequestID = Guid.NewGuid();
            }

            if (!await Connection.SendMessageAsync(message).ConfigureAwait(false))
            {
                // On a failed send the pending id is cleared so the component is not stuck
                // waiting.
                AwaitingResponse = false;
                return false;
            }

            return true;
        }

        private void Connection_ReceivedMessage(object sender, ReceivedMessageEventArgs e)
        {
            // Responses are matched on the X-Request-ID header guid. Other traffic on the shared
            // connection is ignored.
            if (!AwaitingResponse || e.Response.XRequestIDGuid() != RequestID)
            {
                return;
            }

            // The pending state is cleared before the handler runs, so HandleResponse may start a
            // new request.
            AwaitingResponse = false;
            HandleResponse(e);
        }

        protected abstract void HandleResponse(ReceivedMessageEventArgs e);
    }
}
