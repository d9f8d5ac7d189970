/*
 * Binds an aux input channel's level and mute state to view properties that push edits to the
 * device automatically. A property change that differs from the device object's current value
 * invokes the matching set command, and failures from those commands are reported through
 * Messages. Refresh commands read from the device and assign the properties; values that match the
 * device object do not trigger a write back.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData.Binding;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Threading.Tasks;

// ReSharper disable ConvertToAutoPropertyWhenPossible

namespace Evvofen.Discover.ViewModels.Operations
{
    public class AuxInputChannelViewModel : DeviceObjectViewModel<IAuxInputChannel>
    {

        /// <summary>
        /// With a null device object, InputNumber reports 0.
        /// </summary>
        public AuxInputChannelViewModel() : this(null) { }
        public AuxInputChannelViewModel(IAuxInputChannel deviceObject) : base(deviceObject)
        { 
            this.SetAuxLevelCommand = ReactiveCommand.CreateFromTask(SetAuxLevelAsync);
            SetMuteStateCommand = ReactiveCommand.CreateFromTask(SetMuteAsync);
            RefreshAuxLevelCommand = ReactiveCommand.CreateFromTask(GetAuxLevelAsync);
            RefreshMuteStateCommand = ReactiveCommand.CreateFromTask(GetMuteAsync);

            SetAuxLevelCommand.ThrownExceptions.Subscribe(err => Messages.SendError("Error settings aux level: " + err.Message, null));
            SetMuteStateCommand.ThrownExceptions.Subscribe(err => Messages.SendError("Error setting mute state: " + err.Message, null));

            // The false argument skips the initial value; the epsilon comparison filters out
            // values equal to the device's cached level, e.g. a refresh that sets 0.75 when
            // DeviceObject.AuxLevel is 0.75 triggers no write.
            this.WhenPropertyChanged(a => a.AuxLevel, false).Where(a => Math.Abs(a.Value - DeviceObject.AuxLevel) > double.Epsilon)
                .InvokeCommand(SetAuxLevelCommand);
            // For a channel that is not mutable the right side is null, so any non-null Mute
            // passes, but SetMuteAsync then does nothing.
            this.WhenPropertyChanged(a => a.Mute, false).Where(a => a.Value != (DeviceObject as IMutableAuxInputChannel)?.MuteState)
                .InvokeCommand(SetMuteStateCommand);
        }

        private async Task SetAuxLevelAsync()
        {
            await DeviceObject.SetAuxLevelAsync(AuxLevel);
        }

        private async Task SetMuteAsync()
        {
            if (DeviceObject is IMutableAuxInputChannel mute)
            {
                // A null Mute is sent as false.
                await mute.SetMuteStateAsync(Mute.GetValueOrDefault());
            }
        }

        private async Task<double> GetAuxLevelAsync()
        {
            var level = await DeviceObject.GetAuxLevelAsync();
            return AuxLevel = level;
        }

        private async Task GetMuteAsync()
        {
            if (DeviceObject is IMutableAuxInputChannel mute)
            {
                Mute = await mute.GetMuteStateAsync();
            }
        }

        public ReactiveCommand<Unit, Unit> RefreshMuteStateCommand { get; }

        public ReactiveCommand<Unit, Unit> SetMuteStateCommand { get; }

        public ReactiveCommand<Unit, Unit> SetAuxLevelCommand { get; }

        public ReactiveCommand<Unit, double> RefreshAuxLevelCommand { get; }

        public int InputNumber => DeviceObject?.InputNumber ?? 0;

        private double _auxLevel;
        public double AuxLevel
        {
            get => _auxLevel;
            // RaiseAndSetIfChanged notifies only on an actual change, which is what drives the
            // WhenPropertyChanged subscriptions.
            set => this.RaiseAndSetIfChanged(ref _auxLevel, value);
        }

        private bool? _mute;
        public bool? Mute
        {
            get => _mute;
            set => this.RaiseAndSetIfChanged(ref _mute, value);
        }
    }
}
