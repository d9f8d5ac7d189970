/*
 * Mirrors the four logic inputs of an IPX device over a shared connection and subscription. The
 * constructor adds the "logicInputs" topic to the subscription and hooks both response and
 * notification handlers. PushAsync posts every input's state and PullAsync fetches them all. The
 * message field allows only one outstanding request, and Connection_ReceivedMessage matches the
 * reply to it, frees it, and on a GET reply updates inputs by id. Notifications switch the listed
 * inputs Off and then On and raise StateChanged once per listed input.
 */
using Evvofen.ObvoRa.Devices.IPX.Messages;
using Evvofen.ObvoRa.Devices.IPX.Model;
using Evvofen.ObvoRa.Devices.IPX.Model.Extensions;
using Evvofen.ObvoRa.Logging;
using LogicTrigger = Evvofen.ObvoRa.Devices.TitanOne.Components.LogicTrigger;
using IPXNotificationEventArgs = Evvofen.ObvoRa.Devices.TitanOne.Components.NotificationEventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.IPX.Components
{
    public class IPXLogicTrigger
    {
        #region Fields
        readonly IPXConnection connection;
        readonly List<LogicTrigger> inputs;
        #endregion

        #region Properties

        /// <summary>
        /// True exactly while message holds a sent request. Setting false frees the component, and
        /// setting true throws, so a request is started by assigning message instead.
        /// </summary>
        private bool AwaitingResponse
        {
            get { return message != null; }
            set
            {
                if (value) throw new InvalidOperationException("Should not set to true, instead set the message property to a HTTP request");
                message = null;
            }
        }
        
        public IReadOnlyList<LogicTrigger> Inputs { get { return inputs; } }
        /// <summary>
        /// The single outstanding request; while it is non-null, PushAsync and PullAsync refuse to
        /// send.
        /// </summary>
        private IPXRequestMessage message;

        #endregion

        #region Construction
        public IPXLogicTrigger(IPXConnection connection, IPXSubscription subscription)
        {
            if (subscription == null) throw new ArgumentNullException(nameof(subscription));
            this.connection = connection ?? throw new ArgumentNullException(nameof(connection));
            this.connection.ReceivedMessage += this.Connection_ReceivedMessage;
            // Only changes the shared topic list; the device learns of it when
            // IPXSubscription.SynchronizeAsync next runs.
            subscription.Subscriptions.Add("logicInputs");
            subscription.NotificationReceived += this.Subscription_NotificationReceived;
            // Inputs are numbered 1 to 4, so an input's list position is its number minus one; for
            // example, "Logic Input 3" sits at index 2.
            this.inputs = Enumerable.Range(1, 4).Select(i => new LogicTrigger(i, ("Logic Input " + i.ToString()))).ToList();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns false without sending if the connection is invalid or a request is pending. True
        /// only means the POST was sent, and its status is checked later in
        /// Connection_ReceivedMessage.
        /// </summary>
        public async Task<bool> PushAsync(IPXAuthentication authentication)
        {
            // Validate current connection state
            if (!this.connection.Valid || this.AwaitingResponse)
            {
                Logger.Warning("Invalid connection or awaiting a response");
                return false;
            }

            // Construct Json payload
            var payload = ModelHelpers.Serialize(this.inputs.Select(i => i.ToJson()).Cast<object>().ToList());

            // Build HTTP request
            this.message = new IPXRequestMessage(HttpMethod.Post, "/logicInputs")
            {
                Content = new StringContent(payload)
            };
            
            // Send
            if (!await this.connection.SendMessageAsync(this.message, authentication).ConfigureAwait(false))
            {
                Logger.Warning("Connection object refused to send logic input message");
                // Clearing message after a failed send keeps the component from being blocked
                // forever, because no reply will arrive to free it.
                this.message = null;
                return false;
            }

            // Done
            return true;
        }
        /// <summary>
        /// The fetched states arrive later through Connection_ReceivedMessage; this call only
        /// reports whether the GET was sent.
        /// </summary>
        public async Task<bool> PullAsync(IPXAuthentication authentication)
        {
            // Validate current connection state
            if (!this.connection.Valid || this.AwaitingResponse)
            {
                Logger.Warning("Invalid connection or awaiting a response");
                return false;
            }

            // Build HTTP request
            this.message = new IPXRequestMessage(HttpMethod.Get, "/logicInputs");

            // Send
            if (!await this.connection.SendMessageAsync(this.message, authentication).ConfigureAwait(false))
            {
                Logger.Warning("Failed to send logic input fetch request");
                this.message = null;
                return false;
            }

            // Done
            return true;
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised only from notifications; inputs updated by a pull reply do not raise it.
        /// </summary>
        public event EventHandler<LogicStateChangedEventArgs> StateChanged;
        protected virtual void OnStateChanged(LogicStateChangedEventArgs e)
        {
            this.StateChanged?.Invoke(this, e);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Off and On hold zero-based list positions, and positions outside 0 to 3 are dropped. For
        /// example, Off [0, 5] turns off "Logic Input 1" and ignores 5. Off is applied before On,
        /// so a position in both lists ends On and yields two events.
        /// </summary>
        private void Subscription_NotificationReceived(object sender, IPXNotificationEventArgs e)
        {
            // Security
            if (e.Logic == null)
                return;

            // Events are gathered and raised only after every state is set, so each handler sees
            // the complete update.
            List<LogicStateChangedEventArgs> items = new List<LogicStateChangedEventArgs>();

            // Flag as off
            if (e.Logic.Off != null)
            {
                var toTurnOff = e.Logic.Off.Where(
                    i => i >= 0 && i < this.inputs.Count
                ).Select(
                    i => this.inputs[i]
                ).ToList();
                toTurnOff.ForEach(i => i.CurrentState = LogicTrigger.State.Off);
                items.AddRange(toTurnOff.Select(i => new LogicStateChangedEventArgs(i)));
            }

            // Flag as on
            if (e.Logic.On != null)
            {
                var toTurnOn = e.Logic.On.Where(
                    i => i >= 0 && i < this.inputs.Count
                ).Select(
                    i => this.inputs[i]
                ).ToList();
                toTurnOn.ForEach(i => i.CurrentState = LogicTrigger.State.On);
                items.AddRange(toTurnOn.Select(i => new LogicStateChangedEventArgs(i)));
            }

            // Forward
            items.ForEach(this.OnStateChanged);
        }
        /// <summary>
        /// Ignores replies when nothing is pending or when the reply belongs to another request.
        /// This matters because every component on the connection receives every message.
        /// </summary>
        private void Connection_ReceivedMessage(object sender, ReceivedMessageEventArgs e)
        {
            // Already done or not for this component?
            if (!this.AwaitingResponse || !e.Response.For(this.message))
                return;

            // Await more responses?
            if (this.message.Method == HttpMethod.Get)
            {
                // Freed before the status check, so a failed fetch still lets the next request go
                // out.
                this.AwaitingResponse = false;

                // Check response for success
                if (e.Response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    Logger.Warning("Failed to fetch state of logic inputs");
                    return;
                }

                // De-serialize content
                var inputs = e.Response.Content.DeserializeArrayOfObject(e.TaskFactory);

                // Update inputs
                foreach (var item in inputs)
                {
                    // Device ids are one-based; for example, an item with id "2" updates
                    // inputs[1].
                    var index = int.Parse(item["id"].ToString()) - 1;
                    this.inputs[index].Update(item);
                }
            }
            else
            {
                // Any non-GET reply here answers PushAsync. A failure is only logged and is not
                // retried.
                this.AwaitingResponse = false;
                if (e.Response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    Logger.Warning("Failed to update logic inputs");
                }
            }
        }        
        #endregion
    }
}
