/*
 * Exposes one relay of an Aiolr1522 by forwarding reads and commands to the owner's batch relay
 * methods with just this channel number.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;

namespace Evvofen.ObvoRa.Devices
{
    public class Aiolr1522RelayOutputChannel : IRelayChannel
    {
        public Aiolr1522RelayOutputChannel(Aiolr1522 owner, int channelNumber)
        {
            this.Owner = owner;
            this.ChannelNumber = channelNumber;
        }

        public Aiolr1522 Owner { get; }
        public int ChannelNumber { get; }

        public bool RelayState { get; set; }

        /// <summary>
        /// Asks the owner for this channel alone and returns the value of the first entry.
        /// </summary>
        public async Task<bool> GetRelayStateAsync()
        {
            var states = await this.Owner.GetRelayStatesAsync(new[] { this.ChannelNumber }).ConfigureAwait(continueOnCapturedContext: false);

            return states.First().Value;
        }

        /// <summary>
        /// Wraps the command in a one-entry map keyed by ChannelNumber and returns the owner's task
        /// directly, so failures appear when the caller awaits it.
        /// </summary>
        public Task ControlRelayAsync(RelayCommand command)
        {
            return this.Owner.ControlRelaysAsync(new Dictionary<int, RelayCommand>
            {
                {
                    this.ChannelNumber, command
                }
            });
        }
    }
}
