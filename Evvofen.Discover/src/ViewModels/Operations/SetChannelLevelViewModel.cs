/*
 * Exposes one device channel's level, mute and enabled state and keeps them in step with three
 * device properties. On activation, Level is snapped to 0.5 steps. Then, on the main-thread
 * scheduler, the current device values are pulled and copied into the reactive properties. Only
 * after that are change subscriptions attached, so later edits are pushed back through each
 * property's SetCommand. Every subscription is added to the activation's disposables, so it ends
 * on deactivation.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Binding;
using Evvofen.ObvoRa.Devices;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Operations
{
    public class SetChannelLevelViewModel : ReactiveObject, IActivatableViewModel
    {
        /// <summary>
        /// Fixed level range, from -50 up to 0.
        /// </summary>
        public double MaxLevel { get; } = 0;
        public double MinLevel { get; } = -50;


        public SetChannelLevelViewModel ( DeviceViewModel owner, DevicePropertyViewModel<double> levelProperty, DevicePropertyViewModel<bool> muteProperty, DevicePropertyViewModel<bool> disableProperty, string channelName )
        {
            Activator = new ViewModelActivator ();

            Owner = owner;
            ChannelName = channelName;
            this.WhenActivated (disposables =>
            {
                this.WhenAnyValue(l => l.Level).Subscribe(l =>
                {
                    if (l == null) return;
                    // Example: 3.3 gives Round(6.6) = 7, then 7 / 2 = 3.5. The 0.2 difference
                    // exceeds the tolerance, so Level becomes 3.5. That change re-enters this
                    // handler with a zero difference and stops.
                    var rounded = Math.Round(l.Value * 2) / 2; // round to nearest 0.5
                    if (Math.Abs(l.Value - rounded) > 0.001)
                        Level = rounded;
                }).DisposeWith(disposables);


                // These are async void, so each catches its own failures and reports them via
                // Messages.SendError against Owner rather than letting them escape.
                async void action(double? l)
                {
                    try
                    {
                        if (levelProperty.SetCommand != null && l.HasValue)
                            await levelProperty.SetCommand.Execute(l.Value);
                    }
                    catch
                    {
                        Messages.SendError("Error setting level", Owner);
                    }
                }

                async void action2(bool? m)
                {
                    try
                    {
                        if (muteProperty?.SetCommand != null && m.HasValue)
                            await muteProperty.SetCommand.Execute(m.Value);
                    }
                    catch
                    {
                        Messages.SendError("Error setting mute", Owner);
                    }
                }

                async void action3(bool? m)
                {
                    try
                    {
                        // IsEnabled is the inverse of the disable property, so true is sent as
                        // false.
                        if (disableProperty?.SetCommand != null && m.HasValue)
                            await disableProperty.SetCommand.Execute(!m.Value);
                    }
                    catch
                    {
                        Messages.SendError("Error setting enabled", Owner);
                    }
                }

                Scheduler.ScheduleAsync(RxApp.MainThreadScheduler, async (_, a) =>
                {
                    bool successOne = await levelProperty.PullCommand.Execute();
                    if (successOne) Level = (double?)levelProperty.Value;
                    // When the mute or disable property is null, success stays false and Mute or
                    // IsEnabled remains null.
                    bool successTwo = muteProperty != null ? await muteProperty.PullCommand.Execute() : false;
                    if (successTwo) Mute = (bool?)muteProperty.Value;
                    bool successThree = ( disableProperty != null ) ? await disableProperty.PullCommand.Execute() : false;
                    if ( successThree ) IsEnabled = (bool?)!disableProperty.Value;
                    // Skip(1) drops the value emitted on subscribe, so pulled values are not
                    // written straight back. Throttle sends only the last level after 0.25 s
                    // without changes.
                    this.WhenValueChanged(vm => vm.Level).Throttle(TimeSpan.FromSeconds(0.25)).Skip(1).Subscribe(action).DisposeWith (disposables); ;
                    this.WhenValueChanged(vm => vm.Mute).Skip(1).Subscribe(action2).DisposeWith(disposables);
                    this.WhenValueChanged(vm => vm.IsEnabled).Skip(1).Subscribe(action3).DisposeWith( disposables );
                }).DisposeWith(disposables);
            });
        }

        [Reactive]
        public bool? IsEnabled { get; set; }

        public DeviceViewModel Owner { get; }
        public string ChannelName { get; }

        [Reactive]
        public double? Level { get; set; }

        [Reactive]
        public bool? Mute { get; set; }

        public ViewModelActivator Activator { get; }
    }
}
