/*
 * Reports device faults through Faulted and Cleared, drawn from two sources. One source is replies
 * to its own GET and DELETE requests on /faults, and the other is "faults" notifications from the
 * shared subscription. PollFaultsAsync and ClearFaultsAsync each send one request and refuse to
 * send while another is pending. Connection_ReceivedMessage matches the reply, frees the pending
 * request and raises Faulted with Comprehensive true, holding the full list, which is empty after
 * a successful clear. Notifications raise Faulted with Comprehensive false for new faults and
 * Cleared for faults that have gone away.
 */
using Evvofen.ObvoRa.Devices.IPX.Messages;
using IPXFault = Evvofen.ObvoRa.Devices.TitanOne.Messages.Notifications.TitanOneFault;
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
    /// <summary>
    /// Comprehensive true means Faults is the device's whole current list, from a poll or a clear.
    /// False means it holds only faults just reported in a notification.
    /// </summary>
    public class FaultedEventArgs : EventArgs
    {
        public bool Comprehensive { get; internal set; }
        public IList<IPXFault> Faults { get; internal set; }
    }
    /// <summary>
    /// Carries the faults a notification reported as cleared.
    /// </summary>
    public class ClearedEventArgs : EventArgs
    {
        public IList<IPXFault> Faults { get; internal set; }
    }

    public class IPXSupervision
    {
        #region Events

        public event EventHandler<FaultedEventArgs> Faulted;
        public event EventHandler<ClearedEventArgs> Cleared;

        #endregion

        #region Fields
        readonly IPXConnection _connection;
        #endregion

        #region Construction
        /// <summary>
        /// Adds the "faults" topic, which reaches the device only when the subscription is next
        /// synchronized.
        /// </summary>
        public IPXSupervision(IPXConnection connection, IPXSubscription subscription)
        {
            this._connection = connection;
            this._connection.ReceivedMessage += this.Connection_ReceivedMessage;          
            subscription.Subscriptions.Add("faults");
            subscription.NotificationReceived += this.Subscription_NotificationReceived;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Sends a DELETE and returns true once it is sent; the outcome arrives later as a
        /// comprehensive Faulted event with an empty list.
        /// </summary>
        public async Task<bool> ClearFaultsAsync(IPXAuthentication authentication)
        {
            // Validate current connection state
            if (!this._connection.Valid || this.AwaitingResponse)
            {
                Logger.Warning("Invalid connection or awaiting a response");
                return false;
            }

            // Build HTTP request
            this._message = new IPXRequestMessage(HttpMethod.Delete, "/faults");

            // Send
            if (!await this._connection.SendMessageAsync(this._message, authentication).ConfigureAwait(false))
            {
                Logger.Warning("Connection object rejected the message");
                this._message = null;
                return false;
            }

            // Done
            return true;
        }
        /// <summary>
        /// Returns true once the GET is sent; the fault list arrives later as a comprehensive
        /// Faulted event.
        /// </summary>
        public async Task<bool> PollFaultsAsync(IPXAuthentication authentication)
        {
            // Validate current connection state
            if (!this._connection.Valid || this.AwaitingResponse)
            {
                Logger.Warning("Invalid connection or awaiting a response");
                return false;
            }

            // Build HTTP request
            this._message = new IPXRequestMessage(HttpMethod.Get, "/faults");

            // Send
            if (!await this._connection.SendMessageAsync(this._message, authentication).ConfigureAwait(false))
            {
                Logger.Warning("Failed to send fault fetch request");
                this._message = null;
                return false;
            }

            // Done
            return true;
        }
        #endregion

        #region Event Handlers
        protected virtual void OnCleared(ClearedEventArgs e) { this.Cleared?.Invoke(this, e); }
        protected virtual void OnFaulted(FaultedEventArgs e) { this.Faulted?.Invoke(this, e); }
        /// <summary>
        /// Replies meant for other components, or arriving when nothing is pending, are ignored.
        /// </summary>
        private void Connection_ReceivedMessage(object sender, ReceivedMessageEventArgs e)
        {
            // Already done or not for this component?
            if (!this.AwaitingResponse || !e.Response.For(this._message))
                return;

            // Await more responses?
            if (this._message.Method == HttpMethod.Get)
            {
                // Freed before the status check, so a failed poll does not block later requests.
                this.AwaitingResponse = false;

                // Check response for success
                if(e.Response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    Logger.Warning("Failed to get faults!");
                    return;
                }

                // Extract content
                var json = e.Response.Content.DeserializeArrayOfObject(e.TaskFactory);

                // Build faults
                var faults = new List<IPXFault>();
                // Items that TryBuild rejects are logged and skipped, so the list can be shorter
                // than the reply; for example, three items with one bad one give two faults.
                foreach (var item in json)
                {
                    if (!IPXFault.TryBuild(item, out IPXFault fault))
                        Logger.Warning("Failed to build fault object");
                    else
                        faults.Add(fault);
                }

                // Specific event for this message
                this.OnFaulted(new FaultedEventArgs { Faults = faults, Comprehensive = true });
            }
            else
            {
                this.AwaitingResponse = false;
                if (e.Response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    Logger.Warning("Failed to clear faults!");
                    return;
                }

                // Specific event for this message
                this.OnFaulted(new FaultedEventArgs() { Faults = new List<IPXFault>(), Comprehensive = true });
            }
        }
        /// <summary>
        /// The two lists are checked independently, so one notification can raise Faulted and then
        /// Cleared. A null or empty list raises nothing.
        /// </summary>
        private void Subscription_NotificationReceived(object sender, IPXNotificationEventArgs e)
        {
            // Security
            if (e.Faults == null)
                return;

            // Check fault
            if (e.Faults.Occurred != null && e.Faults.Occurred.Any())
                this.OnFaulted(new FaultedEventArgs() { Faults = e.Faults.Occurred, Comprehensive = false });

            // Check fault
            if (e.Faults.Cleared != null && e.Faults.Cleared.Any())
                this.OnCleared(new ClearedEventArgs() { Faults = e.Faults.Cleared });
        }        
        #endregion

        #region Private Methods
        /// <summary>
        /// Setting false only drops the request and does not dispose it.
        /// </summary>
        private bool AwaitingResponse
        {
            get { return _message != null; }
            set
            {
                if (value) throw new InvalidOperationException("Should not set to true, instead set the message property to a HTTP request");
                _message = null;
            }
        }
        private IPXRequestMessage _message;
        #endregion
    }
}
