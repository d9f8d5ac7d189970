/*
 * Runs an in-place application update through an IAppUpdateManager and then lets the user restart
 * into it. The nullable CurrentProgress drives the whole flow. While it is null, only
 * UpdateCommand can run. Progress callbacks and the final result move it towards 100, and reaching
 * exactly 100 is what enables RestartCommand. Status text is both bound to CurrentStatus and
 * broadcast through Messages.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Security.Cryptography;
using Evvofen.Discover.Models;
using Evvofen.Discover.Repositories;
using Evvofen.ObvoRa.Logging;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace Evvofen.Discover.ViewModels
{
    /// <summary>
    ///     Defines the <see cref="SoftwareUpdateViewModel" />.
    /// </summary>
    public class SoftwareUpdateViewModel : ReactiveObject
    {
        private IAppUpdateManager Updater { get; }

        /// <summary>
        ///     Gets or sets the CurrentProgress.
        /// </summary>
        [Reactive]
        public int? CurrentProgress { get; set; }

        /// <summary>
        ///     Gets or sets the RestartCommand.
        /// </summary>
        public ReactiveCommand<Unit, Unit> RestartCommand { get; }

        /// <summary>
        ///     Gets or sets the UpdateCommand.
        /// </summary>
        public ReactiveCommand<Unit, Unit> UpdateCommand { get; }

        /// <summary>
        ///     Gets or sets the CurrentStatus.
        /// </summary>
        [Reactive]
        public string CurrentStatus { get; set; }

        /// <summary>
        ///     Gets or sets the CurrentVersion.
        /// </summary>
        [Reactive]
        public string CurrentVersion { get; set; }

        /// <summary>
        ///     Gets or sets the NewVersion.
        /// </summary>
        [Reactive]
        public string NewVersion { get; set; }

        /// <summary>
        ///     Gets or sets the ShortDescription.
        /// </summary>
        [Reactive]
        public string ShortDescription { get; set; }

        /// <summary>
        ///     Gets or sets the Description.
        /// </summary>
        [Reactive]
        public string Description { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SoftwareUpdateViewModel" /> class.
        /// </summary>
        public SoftwareUpdateViewModel(IAppUpdateManager updater = null)
        {
            // A null argument falls back to the Splat service locator, so callers may omit the
            // updater.
            Updater = updater ?? Locator.Current.GetService<IAppUpdateManager>();

            // UpdateCommand can run only while CurrentProgress has no value. Once any value is
            // set, including the 0 written after a null result, it stays disabled for this
            // instance.
            var canSearchUpdates = this.WhenAnyValue(x => x.CurrentProgress).Select(x => !x.HasValue);
            UpdateCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                try
                {
                    // Clears any status left from an earlier attempt before the new progress text
                    // arrives.
                    CurrentStatus = "";
                    var update = await Updater.UpdateAppAsync(progress =>
                    {
                        // Broadcasts only on multiples of ten. For example, 30 sends "Applying
                        // updates: 30%" and 35 sends nothing, while the bound properties still get
                        // every value.
                        if (progress % 10 == 0)
                            Messages.SendStatus($"Applying updates: {progress}%");

                        // Bound properties are set through the main-thread scheduler, whichever
                        // thread the callback is raised on.
                        RxApp.MainThreadScheduler.Schedule(() =>
                        {
                            CurrentProgress = progress;
                            CurrentStatus = $"{progress}%";
                        });
                    });
                    RxApp.MainThreadScheduler.Schedule(() =>
                    {
                        // A null result from UpdateAppAsync counts as failure. Progress becomes 0,
                        // which keeps both commands disabled.
                        if (update == null)
                        {
                            CurrentProgress = 0;
                            Messages.SendError("Error updating app. Please restart and retry.");
                            return;
                        }

                        // Setting 100 is what makes canRestart true and enables RestartCommand.
                        CurrentProgress = 100;
                        CurrentStatus = "Updated.  Changes will take effect after the software is restarted.";
                        Messages.SendStatus("Updated.  Changes will take effect after the software is restarted.");
                    });
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and reported here and are not rethrown.
                    // CurrentProgress keeps whatever value the last scheduled callback wrote.
                    Logger.Exception(ex);
                    Messages.SendError("Error updating app.  Please restart and retry.");
                }
            }, canSearchUpdates);

            // Restart is enabled only by an exact 100, which is set on success.
            var canRestart = this.WhenAnyValue(x => x.CurrentProgress).Select(x => x == 100);
            RestartCommand = ReactiveCommand.Create(() =>
            {
                try
                {
                    Messages.SendStatus("Restarting");
                    // The status is set before RestartApp is called, so it is shown while the
                    // restart proceeds.
                    CurrentStatus = "Restarting";
                    Updater.RestartApp();
                }
                catch (Exception ex)
                {
                    // A failed restart is logged and reported, and the command itself does not
                    // fault.
                    Logger.Exception(ex);
                    Messages.SendError("Error restarting app.");
                }
            }, canRestart);
        }
    }
}
