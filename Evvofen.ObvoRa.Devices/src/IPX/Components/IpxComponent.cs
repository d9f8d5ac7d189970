/*
 * Base class for IPX components that send requests and act on the reply correlated by
 * X-Request-ID. SendMessageAsync can record a request ID before sending, and the ReceivedMessage
 * handler passes only the response with that ID to HandleResponse, after clearing the pending ID.
 * Only one ID is tracked at a time, so a later awaited send replaces an earlier one.
 */
using Evvofen.ObvoRa.Logging;
using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.IPX.Messages;
using Evvofen.ObvoRa.Devices.IPX.Model.Extensions;

namespace Evvofen.ObvoRa.Devices.IPX.Components
{
    public abstract class IPXComponent
    {
        protected abstract void HandleResponse(ReceivedMessageEventArgs e);
        protected readonly IPXConnection Connection;
        protected string RequestID;
        /// <summary>
        /// Setting this to true creates an ID only when none is held; setting it to false drops the
        /// ID, and late replies carrying it are then ignored.
        /// </summary>
        protected bool AwaitingResponse
        {
            get => RequestID != null;
            set
            {
                if (value)
                {
                    if (RequestID == null)
                    {
                        RequestID = Guid.NewGuid().ToString();
                    }
                }
                else
                {
                    RequestID = null;
                }
            }
        }

        public IPXComponent(IPXConnection connection)
        {
            this.Connection = connection;
            this.Connection.ReceivedMessage += this.Connection_ReceivedMessage;
        }

        protected async Task<bool> SendMessageAsync(IPXRequestMessage message, IPXAuthentication authentication, bool awaitResponse = false)
        {
            if (awaitResponse)
            {
                if (message.XRequestID != null)
                {
                    RequestID = message.XRequestID;
                }
                else
                {
                    // The generated ID is also written onto the message so that the outgoing
                    // request carries the value the handler later matches.
                    RequestID = message.XRequestID = Guid.NewGuid().ToString();
                }
            }

            if(!await Connection.SendMessageAsync(message, authentication).ConfigureAwait(false))
            {
                Logger.Warning("Failed to send message");
                // A failed send clears any pending ID, including one recorded by an earlier
                // awaited call.
                AwaitingResponse = false;
                return false;
            }
            return true;
        }

        private void Connection_ReceivedMessage(object sender, ReceivedMessageEventArgs e)
        {
            if (!AwaitingResponse || e.Response.XRequestID() != RequestID)
            {
                return;
            }

            AwaitingResponse = false;
            HandleResponse(e);
        }
    }
}
