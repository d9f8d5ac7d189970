/*
 * Mirrors the device's twelve paging channels and moves their settings to and from it over the
 * shared connection. PushAsync posts every channel's settings and PullAsync requests them. Both
 * return once the request is sent, and the reply arrives later through the connection's
 * ReceivedMessage event. The pending request held in message is the state that gates calls: while
 * it is set, further push or pull calls return false. Connection_ReceivedMessage matches replies
 * to that request and clears it, and for a successful GET copies each returned channel into
 * Channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;

namespace Evvofen.ObvoRa.Devices.TitanOne.Components
{
	public class TitanOnePaging
	{
		private readonly TitanOneConnection connection;
		private TitanOneRequestMessage message;
		/// <summary>
		/// True while a sent request still waits for its reply. Setting it false disposes and
		/// clears that request; setting it true is refused, because only assigning message may
		/// start a wait.
		/// </summary>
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

		public IReadOnlyList<Channel> Channels { get; }

		public TitanOnePaging(TitanOneConnection connection)
		{
			this.connection = connection ?? throw new ArgumentNullException(nameof(connection));

			this.connection.ReceivedMessage += this.Connection_ReceivedMessage;
			// Channel ids run from 1 to 12, so id n sits at list index n - 1, and the reply
			// handler relies on this when looking channels up.
			this.Channels = Enumerable.Range(1, 12).Select(i => new Channel(i)).ToList();
		}

		/// <summary>
		/// Returns false without sending when the connection is not valid or a request is pending;
		/// true only means the request went out, not that the device accepted it.
		/// </summary>
		public async Task<bool> PushAsync()
		{
			if (!this.connection.Valid || this.AwaitingResponse)
			{
				return false;
			}

			this.message = new TitanOneRequestMessage(HttpMethod.Post, "/pagesupervisor/pagingchannels")
			{
				Content = new StringContent(ModelHelpers.Serialize(this.Serialize()))
			};
			if (!await this.connection.SendMessageAsync(this.message).ConfigureAwait(false))
			{
				// Clears the pending request so that a send which never went out does not block
				// later calls.
				this.message = null;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gated the same way as PushAsync; the channel data in the reply is applied in
		/// Connection_ReceivedMessage.
		/// </summary>
		public async Task<bool> PullAsync()
		{
			if (!this.connection.Valid || this.AwaitingResponse)
			{
				return false;
			}

			this.message = new TitanOneRequestMessage(HttpMethod.Get, "/pagesupervisor/pagingchannels");
			if (!await this.connection.SendMessageAsync(this.message).ConfigureAwait(false))
			{
				this.message = null;
				return false;
			}

			return true;
		}

		private void Connection_ReceivedMessage(object sender, ReceivedMessageEventArgs e)
		{
			// Ignores replies while nothing is pending, and replies that belong to another request
			// on the shared connection.
			if (!this.AwaitingResponse || !e.Response.For(this.message))
			{
				return;
			}

			if (this.message.Method == HttpMethod.Get)
			{
				// The wait ends before the status check, so a failed GET still frees the component
				// for the next call.
				this.AwaitingResponse = false;
				if (e.Response.StatusCode != HttpStatusCode.OK)
				{
					return;
				}
				IList<IDictionary<string, object>> list = e.Response.Content.DeserializeArrayOfObject(e.TaskFactory);
				foreach (IDictionary<string, object> dict in list)
				{
					// Entries without an id are skipped; id 3, for example, updates Channels[2].
					int id = JsonHelpers.GetInt(dict, "id", -1);
					if (id != -1)
					{
						this.Channels[id - 1].Update(dict);
					}
				}
				return;
			}

			// A POST reply only ends the wait; its status is not examined.
			this.AwaitingResponse = false;
		}

		internal IList<IDictionary<string, object>> Serialize()
		{
			return this.Channels.Select(c => c.ToJson()).ToList();
		}
		public class Channel
		{
			public bool Alarm { get; set; }
			public float BgmLevel { get; set; }
			public DuckMode DuckMode { get; set; }
			public int Id { get; }
			public float OverallLevel { get; set; }
			public float PageLevel { get; set; }
			public bool Page { get; set; }
			public float PriorityLevel { get; set; }
			public bool Priority { get; set; }

			public Channel(int id)
			{
				this.Id = id;
			}

			internal IDictionary<string, Object> ToJson()
			{
				// Flags go out as 1 or 0, the duck mode as its enum number and the id as a string.
				return new Dictionary<string, Object>
				{
					{ "alarmOnOff", this.Alarm ? 1 : 0 },
					{ "bgmLevel", this.BgmLevel },
					{ "duckMode", (int)this.DuckMode },
					{ "id", this.Id.ToString() },
					{ "overallLevel", this.OverallLevel },
					{ "pageLevel", this.PageLevel },
					{ "pageOnOff", this.Page ? 1 : 0 },
					{ "priorityLevel", this.PriorityLevel },
					{ "priorityOnOff", this.Priority ? 1 : 0 }
				};
			}
			internal bool Update(IDictionary<string, Object> json)
			{
				// A null dictionary changes nothing and returns false; the paging reply handler
				// does not use the return value.
				if (json == null)
				{
					return false;
				}

				// The current value is passed as each fallback so that absent keys leave the field
				// as it was; a flag becomes true only when the value is exactly 1.
				this.Alarm = JsonHelpers.GetInt(json, "alarmOnOff", this.Alarm ? 1 : 0) == 1;
				this.BgmLevel = JsonHelpers.GetFloat(json, "bgmLevel", this.BgmLevel);
				this.DuckMode = (DuckMode)JsonHelpers.GetInt(json, "duckMode", (int)this.DuckMode);
				this.OverallLevel = JsonHelpers.GetFloat(json, "overallLevel", this.OverallLevel);
				this.PageLevel = JsonHelpers.GetFloat(json, "pageLevel", this.PageLevel);
				this.Page = JsonHelpers.GetInt(json, "pageOnOff", this.Page ? 1 : 0) == 1;
				this.PriorityLevel = JsonHelpers.GetFloat(json, "priorityLevel", this.PriorityLevel);
				this.Priority = JsonHelpers.GetInt(json, "priorityOnOff", this.Priority ? 1 : 0) == 1;

				return true;
			}
		}
		public enum DuckMode
		{
			ExternalAudio = 0,
			InternalManual = 1,
			InternalAudio = 2
		}
	}
}
