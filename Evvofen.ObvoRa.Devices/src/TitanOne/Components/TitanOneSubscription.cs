/*
 * Keeps a single event subscription on the device in step with the Subscriptions list and forwards
 * its notifications. SynchronizeAsync uses SubscriptionId and the list to decide whether to
 * create, update or remove the subscription, and it sends one request at a time.
 * Connection_ReceivedMessage first checks whether a message is a notification for the current
 * subscription and, if so, raises NotificationReceived. Otherwise it treats the message as the
 * reply to the pending request and records or clears SubscriptionId.
 */
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;
using Evvofen.ObvoRa.Devices.TitanOne.Messages.Notifications;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.TitanOne.Components
{
	public class TitanOneSubscription
	{
		private readonly TitanOneConnection connection;
		/// <summary>
		/// Request id taken from the subscribe reply, used to recognise later notifications for
		/// this subscription.
		/// </summary>
		private Guid? notificaionXRequestID;
		private TitanOneRequestMessage message;
		private bool AwaitingResponse
		{
			get => this.message != null;
			set
			{
				if (value)
				{
					throw new InvalidOperationException("Should not set to true, instead set the message property to a HTTP request");
				}
				if (this.message != null)
				{
					this.message.Dispose();
					this.message = null;
				}
			}
		}
		public int? SubscriptionId { get; private set; }
		/// <summary>
		/// Topic names to subscribe to; null is handled the same as an empty list.
		/// </summary>
		public List<string> Subscriptions { get; set; }

		public TitanOneSubscription(TitanOneConnection connection)
		{
			this.connection = connection;
			this.connection.ReceivedMessage += this.Connection_ReceivedMessage;
			this.Subscriptions = new List<string>();
		}


		/// <summary>
		/// Only Push is supported. Pull throws, but only after the connection and pending checks
		/// pass. Returns true without sending when there is no subscription and nothing to
		/// subscribe to.
		/// </summary>
		public async Task<bool> SynchronizeAsync(SynchronizationType type)
		{
			if (!this.connection.Valid || this.AwaitingResponse)
			{
				return false;
			}

			if (type == SynchronizationType.Pull)
			{
				throw new InvalidOperationException("Cannot pull subscriptions from device");
			}
			if (this.SubscriptionId == null)
			{
				if (this.Subscriptions?.Any() != true)
				{
					return true;
				}
				this.message = new SubscribeMessage(this.Subscriptions);
			}
			else
			{
				// An existing subscription with an empty list is removed; otherwise it is re-sent
				// with its id and the current list.
				if (this.Subscriptions?.Any() != true)
				{
					this.message = new UnsubscribeMessage(this.SubscriptionId.Value);
				}
				else
				{
					this.message = new SubscribeMessage(this.SubscriptionId.Value, this.Subscriptions);
				}
			}

			// A failed send clears the pending message so a later sync can retry.
			bool sent = await this.connection.SendMessageAsync(this.message).ConfigureAwait(false);
			if (!sent)
			{
				this.AwaitingResponse = false;
				return false;
			}
			return true;
		}

		public event EventHandler<NotificationEventArgs> NotificationReceived;
		protected virtual void OnNotificationReceived(NotificationEventArgs e)
		{
			NotificationReceived?.Invoke(this, e);
		}


		private void Connection_ReceivedMessage(object sender, ReceivedMessageEventArgs e)
		{
			// Notifications are recognised before the pending-request check, so they are delivered
			// even while a sync is in flight. Requiring SubscriptionId also ignores the request id
			// still kept after an unsubscribe.
			if (SubscriptionId != null && this.notificaionXRequestID == e.Response.XRequestIDGuid())
			{
				NotificationEventArgs eventArgs = new NotificationEventArgs(NotificationResponseMessage.Create(e.Response, e.TaskFactory));
				this.OnNotificationReceived(eventArgs);
				return;
			}

			if (!this.AwaitingResponse || !e.Response.For(this.message))
			{
				return;
			}

			if (this.message.Method == HttpMethod.Post)
			{
				// Only the first subscribe reply carries a new id; a reply to an update just ends
				// the wait.
				if (this.SubscriptionId == null)
				{
					SubscribeMessage.ResponseWithId gotId = SubscribeMessage.ResponseWithId.Create(e.Response, e.TaskFactory);

					// An unusable reply clears the pending request so a later sync can retry.
					if (!gotId.Valid)
					{
						this.AwaitingResponse = false;
						return;
					}

					this.SubscriptionId = gotId.Id;
					this.notificaionXRequestID = gotId.XRequestID;

				}

				this.AwaitingResponse = false;
				return;
			}

			// A non-POST reply answers an unsubscribe. Only an OK status forgets the id, so after
			// a failure the next sync tries again with the same id.
			if (e.Response.StatusCode == HttpStatusCode.OK)
			{
				this.SubscriptionId = null;
			}
			this.AwaitingResponse = false;

		}
	}
}
