/*
 * Manages the one notification subscription on an IPX device, whose topic list other components
 * fill before synchronizing. SynchronizeAsync creates, updates or closes the subscription
 * depending on whether SubscriptionId is set and whether any topics exist, with only one request
 * in flight at a time. Connection_ReceivedMessage first routes notifications, recognised by the
 * X-Request-ID from the subscribe reply, to NotificationReceived. It then handles the reply to the
 * pending request, storing the new subscription id or clearing it after an unsubscribe.
 */
using Evvofen.ObvoRa.Devices.IPX.Messages;
using Evvofen.ObvoRa.Devices.TitanOne.Messages.Notifications;
using IPXNotificationEventArgs = Evvofen.ObvoRa.Devices.TitanOne.Components.NotificationEventArgs;
using Evvofen.ObvoRa.Devices.IPX.Model;
using Evvofen.ObvoRa.Devices.IPX.Model.Extensions;
using Evvofen.ObvoRa.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.IPX.Components
{
    public class IPXSubscription
    {
        #region Properties
        /// <summary>
        /// Null until a subscribe reply carrying an id arrives, and reset to null only by a
        /// successful unsubscribe.
        /// </summary>
        public int? SubscriptionId { get; private set; }
        public List<string> Subscriptions { get; set; }
        #endregion

        #region Fields
        readonly IPXConnection connection;
        /// <summary>
        /// The X-Request-ID taken from the first subscribe reply; later messages carrying it are
        /// treated as notifications.
        /// </summary>
        Guid? notificaionXRequestID;
        #endregion

        #region Construction
        public IPXSubscription(IPXConnection connection)
        {
            // Store
            this.connection = connection;
            this.connection.ReceivedMessage += this.Connection_ReceivedMessage;
            this.Subscriptions = new List<string>();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The connection and pending-request checks run before the Pull check, so a Pull on an
        /// invalid connection returns false instead of throwing.
        /// </summary>
        public async Task<bool> SynchronizeAsync(SynchronizationType type, IPXAuthentication authentication)
        {
            // Validate current connection state
            if (!this.connection.Valid || this.AwaitingResponse)
            {
                Logger.Warning("Invalid connection or awaiting a response");
                return false;
            }

            // Push plz
            if (type == SynchronizationType.Pull)
            {
                throw new InvalidOperationException("Cannot pull subscriptions from device");
            }

            // If there's currently not a subscription, create one.
            if (this.SubscriptionId == null)
            {
                if (this.Subscriptions == null || !this.Subscriptions.Any())
                {
                    Logger.Verbose("No subscriptions provided, bailing.");
                    return true;
                }

                this.message = new SubscribeMessage(this.Subscriptions);
            }
            else
            {
                // If there are no subscriptions for the current ID, then close the ID.
                if (this.Subscriptions == null || !this.Subscriptions.Any())
                {
                    this.message = new UnsubscribeMessage(this.SubscriptionId.Value);
                }
                else // Otherwise update it.
                {
                    this.message = new SubscribeMessage(this.SubscriptionId.Value, this.Subscriptions);
                }
            }

            if (!await this.connection.SendMessageAsync(this.message, authentication).ConfigureAwait(false))
            {
                // Setting false also disposes the unsent message, so a failed send leaves nothing
                // pending.
                this.AwaitingResponse = false;
                return false;
            }
            return true;
        }

        #endregion

        #region Events

        public event EventHandler<IPXNotificationEventArgs> NotificationReceived;
        protected virtual void OnNotificationReceived(IPXNotificationEventArgs e)
        {
            this.NotificationReceived?.Invoke(this, e);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Notifications are checked before the pending-request test, so they are delivered even
        /// while a request is in flight, but only once a SubscriptionId exists.
        /// </summary>
        private void Connection_ReceivedMessage(object sender, ReceivedMessageEventArgs e)
        {
            // Is this a notification?
            if (this.SubscriptionId != null && this.notificaionXRequestID.Equals(e.Response.XRequestIDGuid()))
            {
                var notification = new IPXNotificationEventArgs(
                    NotificationResponseMessage.Create(e.Response, e.TaskFactory)
                );
                this.OnNotificationReceived(notification);
                return;
            }

            // Already done or not for this component?
            if (!this.AwaitingResponse || !e.Response.For(this.message))
                return;

            // Await more responses?
            if (this.message.Method == HttpMethod.Post)
            {
                // Check response for success
                if (e.Response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // A non-OK status is only logged, and the id lookup below still runs.
                    Logger.Warning("Failed to subscribe");
                }

                // If there was no subscription, store the new id.
                if (this.SubscriptionId == null)
                {
                    var response = SubscribeMessage.ResponseWithId.Create(e.Response, e.TaskFactory);
                    if (!response.Valid)
                    {
                        // Not much we can do at this point.
                        // Hoping this can never really happen
                        Logger.Error("The response to the subscription request did not contain the subscription id!!");
                        // Even with no id, the pending request is released so a later
                        // SynchronizeAsync can try again.
                        this.AwaitingResponse = false;
                        return;
                    }
                    this.SubscriptionId = response.Id;
                    this.notificaionXRequestID = response.XRequestID;
                }

                this.AwaitingResponse = false;
            }
            else // Was awaiting a "unsubscribe" response
            { 
                // On failure the id stays set, so the next SynchronizeAsync with an empty topic
                // list sends the unsubscribe again.
                if (e.Response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // Clear the subscription ID
                    this.SubscriptionId = null;
                }
                else
                {
                    Logger.Warning("Failed to unsubscribe from the amplifier");
                }

                this.AwaitingResponse = false;
            }
        }
        /// <summary>
        /// Unlike the other components, clearing here also disposes the request before dropping it.
        /// </summary>
        private bool AwaitingResponse
        {
            get { return this.message != null; }
            set
            {
                if (value)
                    throw new InvalidOperationException("Should not set to true, instead set the message property to a HTTP request");
                if (this.message != null)
                {
                    this.message.Dispose();
                    this.message = null;
                }
            }
        }        
        IPXRequestMessage message; 
        #endregion
    }
}
