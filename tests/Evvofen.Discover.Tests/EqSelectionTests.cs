using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Evvofen.Discover.ViewModels.Outputs.EQ;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Generic;
using Xunit;

namespace Evvofen.Discover.Tests
{
    /// <summary>
    /// The Adjust EQ operation's channel choice (the EQ window itself is WPF and does not run here).
    /// </summary>
    public class EqSelectionTests
    {
        [Fact]
        public async Task Adjusting_EQ_offers_only_the_EQ_channels_of_the_selection()
        {
            var amplifier = new OutputDeviceStandIn(new EqChannelStandIn(1), new ChannelStandIn(2), new EqChannelStandIn(3));
            var paging = new OutputDeviceStandIn(new ChannelStandIn(1));
            var vm = new EQSelectionViewModel(new IDevice[] { amplifier, paging });

            Assert.Same(amplifier, Assert.Single(vm.DeviceSelectors).Device);
            Assert.Equal(new[] { 1, 3 }, vm.FlatSelectors.Select(s => s.Channel.ChannelNumber));
            Assert.False(await vm.ExecuteCommand.CanExecute.FirstAsync());

            vm.SelectAll = true;

            Assert.Equal(2, vm.SelectionCount);
            Assert.True(await vm.ExecuteCommand.CanExecute.FirstAsync());
        }

        /// <summary>
        /// Stand-in for a device with audio outputs.
        /// </summary>
        private class OutputDeviceStandIn : DeviceStandIn, IHasAudioOutputs<IAudioOutputChannel>
        {
            public OutputDeviceStandIn(params IAudioOutputChannel[] channels) => Channels = channels;

            public IEnumerable<IAudioOutputChannel> Channels { get; }

            public IAudioOutputChannel this[int channelNumber] => Channels.First(c => c.ChannelNumber == channelNumber);
        }

        /// <summary>
        /// Stand-in for an audio output without EQ.
        /// </summary>
        private class ChannelStandIn : IAudioOutputChannel
        {
            public ChannelStandIn(int number) => ChannelNumber = number;

            public int ChannelNumber { get; }
            public double ChannelLevel { get; set; }
            public Task SetChannelLevelAsync(double level) { ChannelLevel = level; return Task.CompletedTask; }
            public Task<double> GetChannelLevelAsync() => Task.FromResult(ChannelLevel);
        }

        /// <summary>
        /// Stand-in for an audio output with an EQ.
        /// </summary>
        private class EqChannelStandIn : ChannelStandIn, IEQChannel
        {
            public EqChannelStandIn(int number) : base(number) { }

            public double EqGain { get; set; }
            public IEnumerable<IEQCurveBand> EQBands { get; } = new IEQCurveBand[0];
            public Task SaveEQAsync() => Task.CompletedTask;
            public Task LoadEQAsync() => Task.CompletedTask;
        }
    }
}
