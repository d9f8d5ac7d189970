/*
 * Reports device faults from two sources: full lists fetched by polling, and changes pushed
 * through the subscription. The constructor adds the "faults" topic to the shared
 * TitanOneSubscription, so the topic is sent only by a SynchronizeAsync made after construction.
 * PollFaultsAsync and ClearFaultsAsync each send one request and share a single pending-request
 * slot guarded by AwaitingResponse. Their replies arrive through the connection's ReceivedMessage
 * event and raise Faulted.
 */
using Evvofen.ObvoRa.Devices.TitanOne.Messages;
using Evvofen.ObvoRa.Devices.TitanOne.Messages.Notifications;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;
using Evvofen.ObvoRa.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.TitanOne.Components
{
	public class FaultedEventArgs : EventArgs
	{
		/// <summary>
		/// True when Faults is the complete fault list, from a poll or a successful clear; false
		/// when it lists only newly occurred faults from a notification.
		/// </summary>
		public Boolean Comprehensive { get; internal set; }
		public IList<TitanOneFault> Faults { get; internal set; }
	}
	public class ClearedEventArgs : EventArgs
	{
		public IList<TitanOneFault> Faults { get; internal set; }
	}
	public class TitanOneSupervision
	{
		private readonly TitanOneConnection connection;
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
				MessageHelpers.DisposeAndNull(ref this.message);
			}
		}


		public TitanOneSupervision(TitanOneConnection connection, TitanOneSubscription subscription)
		{
			this.connection = connection;
			this.connection.ReceivedMessage += this.Connection_ReceivedMessage;
			subscription.Subscriptions.Add("faults");
			subscription.NotificationReceived += this.Subscription_NotificationReceived;
		}

		public event EventHandler<ClearedEventArgs> Cleared;
		public event EventHandler<FaultedEventArgs> Faulted;

		/// <summary>
		/// Returns false without sending when the connection is not valid or another request is
		/// pending. The outcome of the delete arrives later as a Faulted event with an empty list.
		/// </summary>
		public async Task<bool> ClearFaultsAsync()
		{
			if (!this.connection.Valid || this.AwaitingResponse)
			{
				return false;
			}

			this.message = new TitanOneRequestMessage(HttpMethod.Delete, "/faults");
			if (!await this.connection.SendMessageAsync(this.message).ConfigureAwait(false))
			{
				MessageHelpers.DisposeAndNull(ref this.message);
				return false;
			}

			return true;
		}
		public async Task<bool> PollFaultsAsync()
		{
			if (!this.connection.Valid || this.AwaitingResponse)
			{
				return false;
			}

			this.message = new TitanOneRequestMessage(HttpMethod.Get, "/faults");
			if (!await this.connection.SendMessageAsync(this.message).ConfigureAwait(false))
			{
				MessageHelpers.DisposeAndNull(ref this.message);
				return false;
			}

			return true;
		}

		protected virtual void OnCleared(ClearedEventArgs e)
		{
			Cleared?.Invoke(this, e);
		}
		protected virtual void OnFaulted(FaultedEventArgs e)
		{
			Faulted?.Invoke(this, e);
		}

		private void Connection_ReceivedMessage(object sender, ReceivedMessageEventArgs e)
		{

			if (!this.AwaitingResponse || !e.Response.For(this.message))
			{
				return;
			}

			if (this.message.Method == HttpMethod.Get)
			{
				// The wait ends before the status check, so a failed poll still frees the slot.
				this.AwaitingResponse = false;
				if (e.Response.StatusCode != HttpStatusCode.OK)
				{
					return;
				}

				IList<IDictionary<String, Object>> data = e.Response.Content.DeserializeArrayOfObject(e.TaskFactory);
				List<TitanOneFault> occurred = new List<TitanOneFault>();

				foreach (IDictionary<string, object> i in data)
				{
					// Entries that TryBuild rejects are dropped; Faulted is raised even when none
					// remain.
					if (TitanOneFault.TryBuild(i, out TitanOneFault fault))
					{
						occurred.Add(fault);
					}
				}
				this.OnFaulted(new FaultedEventArgs()
				{
					Faults = occurred,
					Comprehensive = true
				});
				return;
			}

			// A non-GET reply answers ClearFaultsAsync; on OK, an empty comprehensive list tells
			// listeners that no faults remain.
			this.AwaitingResponse = false;
			if (e.Response.StatusCode != HttpStatusCode.OK)
			{
				return;
			}
			this.OnFaulted(new FaultedEventArgs()
			{
				Faults = new List<TitanOneFault>(),
				Comprehensive = true
			});
		}

		private void Subscription_NotificationReceived(object sender, NotificationEventArgs e)
		{
			if (e.Faults == null)
			{
				return;
			}

			// One notification can raise both events, Faulted first and then Cleared; an empty or
			// null list raises neither.
			if (e.Faults.Occurred?.Any() == true)
			{
				this.OnFaulted(new FaultedEventArgs()
				{
					Faults = e.Faults.Occurred,
					Comprehensive = false
				});
			}
			if (e.Faults.Cleared?.Any() == true)
			{
				this.OnCleared(new ClearedEventArgs()
				{
					Faults = e.Faults.Cleared
				});
			}
		}
	}
}
