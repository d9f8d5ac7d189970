/*
 * Exposes one logic input of an Aiolr1522 by delegating to the owner. Reads ask the owner for this
 * input's state and cache it in State, and the state-changed event is the owner's own event.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;

namespace Evvofen.ObvoRa.Devices
{
    public class Aiolr1522LogicInputChannel : ILogicInputChannel
    {
        public Aiolr1522LogicInputChannel(Aiolr1522 owner, int inputNumber)
        {
            this.Owner = owner;
            this.InputNumber = inputNumber;
        }

        private Aiolr1522 Owner { get; }

        public int InputNumber { get; }

        /// <summary>
        /// Handlers are attached to the owner's event itself, so a subscriber receives everything
        /// the owner raises, with no filtering to this input.
        /// </summary>
        public event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged
        {
            add => this.Owner.LogicInputStateChanged += value;
            remove => this.Owner.LogicInputStateChanged -= value;
        }

        public bool State { get; set; }

        public async Task<bool> GetLogicInputStateAsync()
        {
            var result = await this.Owner.GetLogicInputStatesAsync(new[] { this.InputNumber }).ConfigureAwait(continueOnCapturedContext: false);

            // Only this input is requested, so the first entry is the answer; State is assigned
            // and returned in one step.
            return this.State = result.First().Value;
        }
    }
}
