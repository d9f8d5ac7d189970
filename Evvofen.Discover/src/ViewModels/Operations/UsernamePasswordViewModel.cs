/*
 * Applies one username and password pair to every listed device. The pair starts as admin/admin,
 * and SetAllCommand is enabled only while both values are non-blank. It writes the pair into each
 * device view model and awaits that device's own command before moving on to the next.
 */
using Evvofen.Discover.Resources;
using Evvofen.ObvoRa.Devices;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;
using System.Windows.Data;

namespace Evvofen.Discover.ViewModels.Operations
{
    public class UsernamePasswordViewModel : ReactiveObject
    {
        public CollectionViewSource DeviceView { get; }

        public UsernamePasswordViewModel()
        {
            DeviceList = new ObservableCollection<UsernamePasswordDeviceViewModel>();

            SetAllUsername = "admin";
            SetAllPassword = "admin";
            var canExecuteGlobal = this.WhenAnyValue(x => x.SetAllUsername, x => x.SetAllPassword, (user, pass) => !string.IsNullOrWhiteSpace(user) && !string.IsNullOrWhiteSpace(pass));

            // Wraps DeviceList in a collection view for the UI to bind to.
            DeviceView = new CollectionViewSource()
            {
                Source = DeviceList
            };

            SetAllCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                foreach(var device in DeviceList)
                {
                    device.Username = SetAllUsername;
                    device.Password = SetAllPassword;
                    await device.SetUsernameAndPasswordCommand.Execute();
                }

                // Clearing both fields disables the command until new values are entered. If any
                // device's command throws, the loop stops at that device and the fields stay set.
                SetAllUsername = null;
                SetAllPassword = null;
            }, canExecuteGlobal);
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SetAllCommand { get; }

        public ObservableCollection<UsernamePasswordDeviceViewModel> DeviceList { get; }

        [Reactive]
        public string SetAllUsername { get; set; }

        [Reactive]
        public string SetAllPassword { get; set; }
    }
}
