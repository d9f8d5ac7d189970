/*
 * Wraps one device for the config import and runs its update as a sequence of stages, publishing
 * CurrentProgress, CurrentStatus and a status message at each step. The import view-model reads
 * CurrentProgress to choose its command mode and sort its device list. It also passes in a shared
 * cancellation source, which is checked between stages. Progress moves through 0, 50, 75, 90 and
 * 100, and -1 marks a failure.
 */
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Logging;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Net.NetworkInformation;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.Discover.ViewModels.Operations
{

    public class UpdateConfigDeviceViewModel : ReactiveObject, IIdentifiable<string>
    {
        private readonly ObservableAsPropertyHelper<bool> _isErrored;
        [Reactive]
        public IConfigFileUpdatable RealDevice { get; set; }
        public UpdateConfigDeviceViewModel(DeviceViewModel device)
        {
            Device = device;
            // A negative CurrentProgress, which the failure path sets to -1, marks the device as
            // errored.
            _isErrored = this.WhenAnyValue(x => x.CurrentProgress).Select(p => p < 0).ToProperty(this, x => x.IsErrored);
        }
        public DeviceViewModel Device { get; }
        public bool IsErrored => _isErrored.Value;
        [Reactive] public bool InProgress { get; set; }
        [Reactive] public int CurrentProgress { get; set; }
        [Reactive] public string CurrentStatus { get; set; }

        /// <summary>
        /// The device is identified by its IP string, falling back to the MAC's string form when
        /// there is no IP.
        /// </summary>
        string IIdentifiable<string>.Id => Device.IPString ?? Device.Mac?.ValueString;

        /// <summary>
        /// Cancellation is checked between stages, and a cancelled run returns early, leaving
        /// progress at its last stage rather than -1. Any exception, including ping errors and the
        /// reboot timeout, lands in the catch, which logs it and sets progress to -1.
        /// </summary>
        public async Task UpdateConfigFileAsync(string contents, CancellationTokenSource cts)
        {
            CurrentProgress = 0;
            try
            {
                if (cts.IsCancellationRequested) return;
                InProgress = true;
                CurrentStatus = "Sending update file";
                Messages.SendStatus(CurrentStatus, this);
                await RealDevice.UpdateConfigFileAsync(contents);
                // 50 means the device accepted the file.
                CurrentProgress = 50;
                if (cts.IsCancellationRequested) return;
                // Validating reboot correctly
                CurrentStatus = "Waiting for reboot";
                Messages.SendStatus(CurrentStatus, this);
                var pinger = new Ping();
                var rebootTimeout = new CancellationTokenSource();
                rebootTimeout.CancelAfter(TimeSpan.FromMinutes(2));
                // Waits for the device to stop answering pings, which is taken as the start of its
                // reboot. It polls every 3 seconds for about 2 minutes, plus the time of the last
                // ping.
                while (!cts.IsCancellationRequested && !rebootTimeout.IsCancellationRequested)
                {
                    var pingSuccess = pinger.Send(RealDevice.IP);
                    if (pingSuccess?.Status == IPStatus.TimedOut)
                    {
                        break;
                    }
                    await Task.Delay(TimeSpan.FromSeconds(3));
                }
                if (cts.IsCancellationRequested) return;
                // If the device kept answering for the whole window, the reboot counts as failed
                // and the run ends at -1.
                if (rebootTimeout.IsCancellationRequested) throw new Exception("Failed reboot");
                CurrentProgress = 75;
                CurrentStatus = "Rebooting";
                Messages.SendStatus(CurrentStatus, this);
                rebootTimeout = new CancellationTokenSource();
                rebootTimeout.CancelAfter(TimeSpan.FromMinutes(2));
                // Now waits for the device to answer pings again. Unlike the first wait, running
                // out of time here is not an error, and the run moves on to the version check.
                while (!cts.IsCancellationRequested && !rebootTimeout.IsCancellationRequested)
                {
                    var pingSuccess = pinger.Send(RealDevice.IP);
                    if (pingSuccess?.Status == IPStatus.Success)
                    {
                        break;
                    }
                    await Task.Delay(TimeSpan.FromSeconds(3));
                }
                if (cts.IsCancellationRequested) return;

                CurrentProgress = 90;
                CurrentStatus = "Getting version";
                Messages.SendStatus(CurrentStatus, this);
                // After successful ping, validate device's version is back up
                rebootTimeout = new CancellationTokenSource();
                rebootTimeout.CancelAfter(TimeSpan.FromMinutes(2));
                // Polls until a non-null version arrives, swallowing and retrying on exceptions
                // while the device is still starting. As in the previous wait, a timeout still
                // proceeds to 100 and Done.
                while (!cts.IsCancellationRequested && !rebootTimeout.IsCancellationRequested)
                {
                    try
                    {
                        var version = await RealDevice.GetVersionAsync();
                        if (version != null)
                        {
                            break;
                        }
                    }
                    catch
                    {

                    }

                    await Task.Delay(TimeSpan.FromSeconds(3));
                }
                if (cts.IsCancellationRequested) return;
                CurrentProgress = 100;
                CurrentStatus = "Done";
                Messages.SendStatus(CurrentStatus, this);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                CurrentStatus = Resources.ApplicationStrings.Failed;
                Messages.SendError($"Error updating config: {ex.Message}", this);
                CurrentProgress = -1;
            }
            finally
            {
                // Cleared on every exit path, including the early returns on cancellation.
                InProgress = false;
            }
        }
    }
}
