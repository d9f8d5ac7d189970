/*
 * Lets the user edit the stored credentials of one authorizable device and applies each valid
 * change to the device at once. The constructor copies the device's current username and password
 * into editable properties. It then builds a condition that is true when both are non-blank and at
 * least one differs from the device, and uses it both to gate a command and, through a
 * subscription, to run that command. The command writes the credentials to the device, resets its
 * authorization on the thread pool and reports this as a status message.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Threading.Tasks;

using Evvofen.Discover.Resources;
using Evvofen.ObvoRa.Devices;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Contexts;

namespace Evvofen.Discover.ViewModels.Operations
{
    public class UsernamePasswordDeviceViewModel : DeviceObjectViewModel<IAuthorizable>, IIdentifiable<string>
    {
        public UsernamePasswordDeviceViewModel(IAuthorizable device) : base(device)
        {
            Username = DeviceObject.Username;
            Password = DeviceObject.Password;

            Description = DeviceObject.Name;
            MacAddress = DeviceViewModel.ScrubMac(DeviceObject.Mac);

            var canExecute = this.WhenAnyValue(x => x.Username, x => x.Password)
                .Select(x => !string.IsNullOrWhiteSpace(x.Item1) && !string.IsNullOrWhiteSpace(x.Item2) && (DeviceObject.Username != x.Item1 || DeviceObject.Password != x.Item2));

            SetUsernameAndPasswordCommand = ReactiveCommand.CreateFromTask(() => {
                DeviceObject.Username = Username;
                DeviceObject.Password = Password;
                return Task.Run(async () => {
                    await DeviceObject.ResetAuthorizationAsync();
                    Messages.SendStatus("Authorization reset", this);
                });
            }, canExecute);

            // Every edit that canExecute allows (both fields non-blank, one differing from the
            // device) triggers the command; with both fields initialised from the device,
            // construction itself fires nothing.
            canExecute
                .Subscribe(async allowed =>
                {
                    if (allowed)
                    {
                        try
                        {
                            await SetUsernameAndPasswordCommand.Execute();
                        }
                        catch (Exception ex)
                        {
                            // Failures, including those from the authorization reset, become a
                            // status message instead of escaping the subscription.
                            Messages.SendStatus(ex.Message, this);
                        }
                    }
                });
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SetUsernameAndPasswordCommand { get; }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Description")]
        public string Description { get; }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Mac")]
        public string MacAddress { get; }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ip")]
        public IPAddress IpAddress => DeviceObject.IP;

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Username")]
        [Reactive]
        public string Username { get; set; }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Password")]
        [PasswordPropertyText]
        [Reactive]
        public string Password { get; set; }

        /// <summary>
        /// Falls back to the MAC address when the device has no IP address.
        /// </summary>
        string IIdentifiable<string>.Id => IpAddress?.ToString() ?? MacAddress;
    }
}
