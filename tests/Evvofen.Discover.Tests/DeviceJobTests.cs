using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.ViewModels.Subunits;
using Evvofen.ObvoRa.Devices;
using ReactiveUI;
using Xunit;

namespace Evvofen.Discover.Tests
{
    /// <summary>
    /// The jobs run on one device through the program's view models and operations; the user's
    /// confirmations are answered the way the main window answers them (on the message bus).
    /// </summary>
    public class DeviceJobTests : IDisposable
    {
        private readonly DeviceStandIn _device = new DeviceStandIn();
        private readonly IDisposable _answers;
        private readonly List<string> _questions = new List<string>();

        public DeviceJobTests()
        {
            _answers = MessageBus.Current.Listen<Messages.UserVerification>().Subscribe(v =>
            {
                _questions.Add(v.Prompt);
                Messages.SendUserVerificationResponse(Answer, v);
            });
        }

        private bool Answer { get; set; } = true;

        public void Dispose() => _answers.Dispose();

        private IList<DeviceViewModel> Selection() => new List<DeviceViewModel> { new DeviceViewModel(_device) };

        [Fact]
        public async Task A_name_set_on_the_device_view_model_reaches_the_device()
        {
            var vm = new DeviceViewModel(_device);

            await vm.Description.SetCommand.Execute("Lobby left");

            Assert.Equal("Lobby left", _device.Name);
            Assert.Equal("Lobby left", vm.Description.Value);
            Assert.Single(_questions);
        }

        [Fact]
        public async Task A_name_the_user_declines_is_not_sent()
        {
            Answer = false;
            var vm = new DeviceViewModel(_device);

            await vm.Description.SetCommand.Execute("Lobby left");

            Assert.Equal("Stand-in", _device.Name);
        }

        [Fact]
        public async Task Two_pending_confirmations_each_get_their_own_answer()
        {
            _answers.Dispose();
            var prompts = new List<Messages.UserVerification>();
            using (MessageBus.Current.Listen<Messages.UserVerification>().Subscribe(prompts.Add))
            {
                var vm = new DeviceViewModel(_device);
                var name = vm.Description.SetCommand.Execute("Lobby left").ToTask();
                var location = vm.Location.SetCommand.Execute("Hall").ToTask();
                Assert.Equal(2, prompts.Count);

                Messages.SendUserVerificationResponse(false, prompts[0]);
                await Task.Delay(300);
                Assert.False(location.IsCompleted);
                Messages.SendUserVerificationResponse(true, prompts[1]);
                await Task.WhenAll(name, location);

                Assert.Equal("Stand-in", _device.Name);
                Assert.Equal("Hall", _device.Location);
            }
        }

        [Fact]
        public async Task New_credentials_open_a_new_session()
        {
            var vm = new UsernamePasswordDeviceViewModel(_device);

            // An edit that differs from the device runs the command by itself.
            vm.Password = "new";
            for (var i = 0; i < 50 && _device.SessionPassword != "new"; i++)
                await Task.Delay(100);

            Assert.Equal("new", _device.Password);
            Assert.Equal("new", _device.SessionPassword);
        }

        [Fact]
        public async Task A_cleared_username_is_not_sent()
        {
            var vm = new UsernamePasswordDeviceViewModel(_device);

            vm.Username = "";
            await Task.Delay(300);

            Assert.Equal("admin", _device.Username);
            Assert.Null(_device.SessionPassword);
        }

        [Fact]
        public void A_CobraNet_module_is_listed_by_its_name()
        {
            var vm = new DeviceViewModel(new CobranetHostStandIn());

            var module = Assert.IsType<CobranetModuleViewModel>(Assert.Single(vm.Subunits.Items));
            Assert.Equal("Lobby amp", module.Name);
        }

        [Fact]
        public void Opening_an_aux_input_sends_nothing_to_it()
        {
            var aux = new AuxInputStandIn { AuxLevel = -10, MuteState = true };

            new AuxInputChannelViewModel(aux);

            Assert.Empty(aux.Sent);
        }

        /// <summary>
        /// Stand-in for a device that carries one named CobraNet module.
        /// </summary>
        private class CobranetHostStandIn : DeviceStandIn, IContainsSubunits<GenericCobranetDevice>
        {
            public IEnumerable<GenericCobranetDevice> SubUnits { get; } =
                new[] { new GenericCobranetDevice(8, 4) { Name = "Lobby amp", IP = IPAddress.Loopback } };
        }

        /// <summary>
        /// Stand-in for a mutable aux input: keeps what is sent to it.
        /// </summary>
        private class AuxInputStandIn : Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs.IMutableAuxInputChannel
        {
            public List<string> Sent { get; } = new List<string>();
            public int InputNumber => 1;
            public double AuxLevel { get; set; }
            public bool? MuteState { get; set; }
            public Task SetAuxLevelAsync(double level) { Sent.Add("level " + level); AuxLevel = level; return Task.CompletedTask; }
            public Task<double> GetAuxLevelAsync() => Task.FromResult(AuxLevel);
            public Task SetMuteStateAsync(bool muteState) { Sent.Add("mute " + muteState); MuteState = muteState; return Task.CompletedTask; }
            public Task<bool> GetMuteStateAsync() => Task.FromResult(MuteState ?? false);
        }
    }
}
