/*
 * Wraps one readable, optionally writable device property for binding. PullCommand runs the read
 * delegate and records the value or the error on the main-thread scheduler. SetCommand exists only
 * when a write delegate is given; it may ask the user to confirm and then writes. Both commands
 * update the shared DeviceViewModel's Status. ValueString, Errored and Polling are derived
 * reactively from Value, Error, HasPolled and the pull command's execution state. The abstract
 * non-generic base lets views hold properties of mixed types through ValueString.
 */
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Discovery;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Evvofen.Discover.ViewModels
{
    public class DevicePropertyViewModel<T> : DevicePropertyViewModel
    {
        /// <summary>
        /// Backs Polling, which is true while PullCommand is executing.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> _pollingHelper;

        private readonly ObservableAsPropertyHelper<string> _valueStringHelper;

        private readonly ObservableAsPropertyHelper<bool> _erroredHelper;

        [Reactive]
        public bool HasPolled { get; set; }

        [Reactive]
        public T Value { get; set; }

        /// <summary>
        /// Value can change on its own, for example through binding, while DeviceValue does not.
        /// Both are overwritten together after a successful pull or set.
        /// </summary>
        [Reactive]
        public T DeviceValue { get; set; }

        /// <summary>
        /// The helper's value can be null, for example when a successful pull yields null, so the
        /// getter maps it to an empty string.
        /// </summary>
        public override string ValueString { get => _valueStringHelper.Value ?? string.Empty; }

        [Reactive]
        public Exception Error { get; set; }

        public bool Errored { get => _erroredHelper.Value; }

        public bool Polling { get => _pollingHelper.Value; }

        public string PropertyName { get; }

        public bool RequireVerification { get;  }

        /// <summary>
        /// When true, writes go out without a prompt even if RequireVerification is set.
        /// </summary>
        public bool SkipVerification { get; set; }

        /// <summary>
        /// A null argument is treated as true, so errors are reported. The command returns false
        /// only when the read threw.
        /// </summary>
        public ReactiveCommand<bool?, bool> PullCommand { get; }

        public ReactiveCommand<T,Unit> SetCommand { get; }

        public DevicePropertyViewModel(string propertyName, DeviceViewModel device, Func<Task<T>> pullTask, Func<T, string> valueSelector, Func<T, Task> setTask = null, bool requireVerification = false)
        {
            PropertyName = propertyName;
            
            RequireVerification = requireVerification;

            // Without a setTask, SetCommand stays null.
            if (setTask != null) //We have a way to push properties UP to a device
                SetCommand = ReactiveCommand.CreateFromTask<T>(
                    async (T v) =>
                    {
                        // With RequireVerification false it sends at once. With
                        // RequireVerification true and SkipVerification false it asks the user
                        // first and sends only on a true answer.
                        bool shouldSend = !RequireVerification || SkipVerification;
                        if (!shouldSend)
                            shouldSend = await Messages.UserVerifyAsync($"Set {PropertyName} to {v} on {device.DisplayString}?", "Send to Device?");

                        if (shouldSend)
                            try
                            {
                                await setTask(v);
                                // Reached only when setTask completed without throwing.
                                Value = DeviceValue = v;
                                device.Status = DeviceConnectionState.Connected;
                            }
                            catch
                            {
                                // The exception is swallowed here, so the command itself does not
                                // fault. The device is marked Connecting and an error message is
                                // sent instead.
                                device.Status = DeviceConnectionState.Connecting;
                                Messages.SendError($"Error setting {PropertyName} to {v}", device);
                            }
                    });

            PullCommand = ReactiveCommand.CreateFromTask<bool?, bool>(
                async (bool? reportErrors) =>
                {
                    // While the device is being edited, pullTask is not called and success is
                    // reported, so Value is left untouched.
                    if (device.IsEditing)
                        return true;

                    if (!reportErrors.HasValue)
                        reportErrors = true;

                    try
                    {
                        // ConfigureAwait(false) lets the continuation run off the UI thread, which
                        // is why the property updates below are scheduled onto the main thread.
                        T value = await pullTask().ConfigureAwait(false);
                        RxApp.MainThreadScheduler.Schedule(() => 
                        {
                            DeviceValue = Value = value;
                            Error = null;
                            HasPolled = true;
                        });
                        // Returns true as soon as the update is scheduled, possibly before it has
                        // run.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        RxApp.MainThreadScheduler.Schedule(() =>
                        {
                            Error = ex;
                            device.Status = DeviceConnectionState.Connecting;
                        });
                        // Errors are reported unless the caller explicitly passed false.
                        if (reportErrors == true)
                            Messages.SendError($"Error retrieving {PropertyName} from {device.DisplayString}.", device);
                        return false;
                    }
                });

            this._pollingHelper = PullCommand.IsExecuting.ToProperty(this, x => x.Polling);

            // Example: a non-null Error gives an empty string. No error, a null value and no poll
            // yet gives "...". After a poll that returned null, the result is null, which the
            // getter turns into an empty string.
            this._valueStringHelper =
                this.WhenAnyValue(x => x.Error, x => x.Value, x => x.HasPolled, (error, val, hasPolled) =>
                {
                    if (error != null)
                        return string.Empty;
                    
                    var str = valueSelector != null ? valueSelector(val) : val?.ToString();
                    if (string.IsNullOrWhiteSpace(str) && !hasPolled)
                        return "...";
                    return str;
                }).ToProperty(this, x => x.ValueString);

            this._erroredHelper =
                this.WhenAnyValue(x => x.Error).Select(e => e != null).ToProperty(this, x => x.Errored);
        }
    }

    public abstract class DevicePropertyViewModel : ReactiveObject
    {
        protected DevicePropertyViewModel()
        {
        }

        public abstract string ValueString { get; }
    }
}
