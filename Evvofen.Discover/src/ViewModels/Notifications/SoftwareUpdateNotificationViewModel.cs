/*
 * Notification for an available software update: its click command builds a
 * SoftwareUpdateViewModel from this notification's version and description text and shows it in a
 * popup owned by the main window.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Evvofen.Discover.Views;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Notifications
{
    public class SoftwareUpdateNotificationViewModel : NotificationViewModel
    {
        public SoftwareUpdateNotificationViewModel()
        {
            ClickAction = ReactiveCommand.Create(() =>
            {
                // Properties are read when the command runs, so later edits to this notification
                // don't reach a popup already open.
                var viewModel = new SoftwareUpdateViewModel(null)
                {
                    NewVersion = this.Version,
                    CurrentVersion = this.CurrentVersion,
                    ShortDescription = this.ShortDescription,
                    Description = this.Description,
                };
                var popup = new SoftwareUpdatePopup
                {
                    ViewModel = viewModel,
                    Owner = MainWindow.Instance,
                };
                // A new popup is created per click, so repeated clicks open several popups.
                popup.Show();
            });
        }

        public override ReactiveCommand<Unit, Unit> ClickAction { get; }

        [Reactive]
        public string Version { get; set; }

        [Reactive]
        public string CurrentVersion { get; set; }
    }
}
