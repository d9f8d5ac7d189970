/*
 * Keeps an ordered list of inputs, one per output position, and posts it as a JSON array to the
 * device's crossmux endpoint over a shared TitanOneConnection. PushAsync builds the payload from
 * that list, and the message field doubles as the pending-request flag read through
 * AwaitingResponse. While the flag is set, a push is refused. The constructor subscribes to the
 * connection's ReceivedMessage event so replies can be checked against the pending message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Converters;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;

namespace Evvofen.ObvoRa.Devices.TitanOne.Components
{
    /// <summary>
    /// Represents the audio router on the device
    /// </summary>
    public class DynamicRouter
    {
        /// <summary>
        /// Input channel enumeration
        /// </summary>
        public enum Input
        {
            /// <summary>
            /// Values start at zero, so NetworkInputN is N - 1 and the two wand inputs follow at 16
            /// and 17. TitanOneAudioRouter casts raw integers straight onto this enum.
            /// </summary>
            NetworkInput1 = 0,

            NetworkInput2 = 1,

            NetworkInput3 = 2,

            NetworkInput4 = 3,

            NetworkInput5 = 4,

            NetworkInput6 = 5,

            NetworkInput7 = 6,

            NetworkInput8 = 7,

            NetworkInput9 = 8,

            NetworkInput10 = 9,

            NetworkInput11 = 10,

            NetworkInput12 = 11,

            NetworkInput13 = 12,

            NetworkInput14 = 13,

            NetworkInput15 = 14,

            NetworkInput16 = 15,

            WandInA = 16,

            WandInB = 17,
        }

        /// <summary>
        /// Output channel enumeration
        /// </summary>
        public enum Output
        {
            /// <summary>
            /// PageChannelN is N - 1 and the wand outputs follow at 12 and 13. TitanOneAudioRouter
            /// uses the same integers to index paging.Channels.
            /// </summary>
            PageChannel1 = 0,

            PageChannel2 = 1,

            PageChannel3 = 2,

            PageChannel4 = 3,

            PageChannel5 = 4,

            PageChannel6 = 5,

            PageChannel7 = 6,

            PageChannel8 = 7,

            PageChannel9 = 8,

            PageChannel10 = 9,

            PageChannel11 = 10,

            PageChannel12 = 11,

            WandOutA = 12,

            WandOutB = 13,
        }

        /// <summary>
        /// A non-null message means a reply is pending. Assigning false disposes and clears it,
        /// while assigning true throws because there would be no request to track.
        /// </summary>
        private bool AwaitingResponse
        {
            get => message != null;
            set
            {
                if (value)
                {
                    throw new InvalidOperationException(@"Should not set to true, instead set the message property to a HTTP request");
                }
                MessageHelpers.DisposeAndNull(ref message);
            }
        }

        /// <summary>
        /// The list index is the output position and the value is the input routed to it.
        /// </summary>
        private readonly List<Input> outputs;

        private readonly TitanOneConnection connection;

        private TitanOneRequestMessage message;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicRouter"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public DynamicRouter(TitanOneConnection connection)
        {
            this.connection = connection ?? throw new ArgumentNullException(nameof(connection));
            // The handler sees every message on the connection, so it must filter on the pending
            // request.
            this.connection.ReceivedMessage += Connection_ReceivedMessage;
            outputs = new List<Input>();
        }

        /// <summary>
        /// Pushes the audio routing configuration to the router on the device
        /// </summary>
        /// <returns><c>true</c> if the request was able to be sent, otherwise <c>false</c></returns>
        public async Task<bool> PushAsync()
        {
            if (!connection.Valid || AwaitingResponse)
            {
                return false;
            }

            // Entries are numbered from 1: a list of [WandInA, NetworkInput1] becomes [{id:1,
            // selection:WandInA}, {id:2, selection:NetworkInput1}].
            IList<object> json = outputs.Select((value, index) => new { id = index + 1, selection = value }).Cast<object>().ToList();
            var request = new TitanOneRequestMessage(
                HttpMethod.Post, $@"/dsp/crossmuxes/3/muxes")
            {
                Content = new StringContent(ModelHelpers.Serialize(json))
            };

            // The result reports only whether sending succeeded, not what the device replied.
            if (!await connection.SendMessageAsync(request).ConfigureAwait(false))
            {
                return false;
            }
            return true;
        }

        private void Connection_ReceivedMessage(object sender, ReceivedMessageEventArgs e)
        {
            if (AwaitingResponse && e.Response.For(message)) { }
        }
    }
}
