/*
 * Lets the user switch a device between DHCP and static addressing and edit its static IP, subnet
 * mask and gateway. The constructor copies the device's current settings into editable properties
 * and adds validation rules. It builds a command that is enabled only while the input is valid and
 * differs from the device. When the command runs, it applies the change through the device's async
 * setters. It also arranges that a later reboot request resets the device and removes it from the
 * main window's list.
 */
using System;
using System.Net;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Evvofen.Discover.Views;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Events;
using Microsoft.VisualStudio.Threading;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;

namespace Evvofen.Discover.ViewModels.Operations
{
	public class SetNetworkPropertiesViewModel : ReactiveObject, IValidatableViewModel
	{
		#region Constructors

		private readonly ObservableAsPropertyHelper<bool> _canSetStaticPropertiesHelper;

		public SetNetworkPropertiesViewModel(DeviceViewModel device)
		{
			Device = device;
			RealDevice = device.RealDevice;
			// DHCP is chosen only when the device implements IDhcpEnabled and reports it enabled;
			// every other device starts in Static.
			AddressingMode = (RealDevice as IDhcpEnabled)?.DhcpEnabled ?? false
											 ? AddressingMode.Dhcp
											 : AddressingMode.Static;

			// IpAddress keeps the device's current address, and NewIpAddress is the edited copy
			// that validation and the command use.
			IpAddress = RealDevice.IP?.ToString();
			NewIpAddress = IpAddress;
			SubnetMask = RealDevice.SubnetMask?.ToString();
			Gateway = RealDevice.Gateway?.ToString();
			CanDhcp = RealDevice is IDhcpEnabled;

			// Static fields are editable only while Static mode is selected.
			_canSetStaticPropertiesHelper = this.WhenAnyValue(x => x.AddressingMode).Select(m => m == AddressingMode.Static).ToProperty(this, nameof(CanSetStaticProperties));

			// The required rules and the format rules both pass blank input to the format check.
			// This way a blank IP or mask shows only the "required" message, and a blank gateway
			// is allowed.
			this.ValidationRule(x => x.NewIpAddress, ip => !string.IsNullOrWhiteSpace(ip), ip => "IP address required");
			this.ValidationRule(x => x.SubnetMask, sn => !string.IsNullOrWhiteSpace(sn), sn => "Subnet mask required");
			this.ValidationRule(x => x.NewIpAddress, ip => string.IsNullOrWhiteSpace(ip) || IPAddress.TryParse(ip, out _), g => g + " is an invalid ip address");
			this.ValidationRule(x => x.SubnetMask, sn => string.IsNullOrWhiteSpace(sn) || IPAddress.TryParse(sn, out _), g => g + " is an invalid subnet mask");
			this.ValidationRule(x => x.Gateway, g => string.IsNullOrWhiteSpace(g) || IPAddress.TryParse(g, out _), g => g + " is an invalid gateway");

			var canRunNow = this.WhenAnyValue(x => x.AddressingMode, x => x.NewIpAddress, x => x.SubnetMask, x => x.Gateway)
													.Select(x =>
													{
														var mode = x.Item1;
														var ip = x.Item2;
														var netmask = x.Item3;
														var gateway = x.Item4;

														var modeChanged =
															mode switch
															{
																AddressingMode.Dhcp when (RealDevice as IDhcpEnabled)?.DhcpEnabled == false => true,
																AddressingMode.Static when (RealDevice as IDhcpEnabled)?.DhcpEnabled ?? false => true,
																_                                                                            => false
															};

														return modeChanged
																	 || (RealDevice?.IP?.ToString() ?? string.Empty) != (ip ?? string.Empty)
																	 || (RealDevice?.SubnetMask?.ToString() ?? string.Empty) != (netmask ?? string.Empty)
																	 || (RealDevice?.Gateway?.ToString() ?? string.Empty) != (gateway ?? string.Empty);
													});

			// Changes must also pass every validation rule before the command is enabled.
			var canRun = Observable.CombineLatest(canRunNow,
																						this.IsValid(),
																						(x, y) => x && y);

			SetIpAddressCommand = ReactiveCommand.CreateFromTask(async () =>
																													 {
																														 try
																														 {
																															 // After a RebootRequired event, the device is reset
																															 // after 3 seconds. On the UI thread it is then
																															 // dropped from the main window's device list if
																															 // still present. This runs as a detached task, so
																															 // its failures are swallowed and never reach the
																															 // catch below.
																															 RealDevice.RebootRequired += (s, _) =>
																																																		Task.Run(async
																																																						 () =>
																																																						 {
																																																							 try
																																																							 {
																																																								 await Task.Delay(TimeSpan
																																																																	.FromSeconds(3));
																																																								 await RealDevice.ResetAsync();

																																																								 RxApp.MainThreadScheduler.Schedule(() =>
																																																																										{
																																																																											if (MainWindow
																																																																															.Instance.ViewModel
																																																																															.DeviceList.Contains(Device))
																																																																											{
																																																																												MainWindow
																																																																													.Instance.ViewModel.DeviceList.Remove(Device);
																																																																											}
																																																																										});
																																																							 }
																																																							 catch { }
																																																						 }).Forget();

																															 switch (AddressingMode)
																															 {
																																 // DHCP is applied only to devices implementing
																																 // IDhcpEnabled; for any other device this mode does
																																 // nothing.
																																 case AddressingMode.Dhcp when RealDevice is
																																																						 IDhcpEnabled dhcp:
																																					 await dhcp.SetDhcpEnabledAsync(true);
																																					 break;
																																 case AddressingMode.Static:
																																					 // DHCP is turned off before the static address is
																																					 // set, for devices that support it.
																																					 if (RealDevice is IDhcpEnabled staticDhcp)
																																						 await staticDhcp.SetDhcpEnabledAsync(false);

																																					 // A blank gateway fails TryParse and reaches
																																					 // SetIPAsync as null. Validation keeps IP and mask
																																					 // parseable.
																																					 IPAddress.TryParse(Gateway, out var gateway);
																																					 IPAddress.TryParse(SubnetMask, out var netmask);
																																					 IPAddress.TryParse(NewIpAddress, out var ip);

																																					 Messages.SendStatus($"Setting network properties: {ip}/{netmask}/{gateway}", Device);
																																					 await RealDevice.SetIPAsync(ip, netmask, gateway);
																																					 break;
																															 }
																														 }
																														 catch
																														 {
																															 // Any exception from the DHCP or IP calls is
																															 // reported as one generic error for this device.
																															 Messages.SendError("Error setting network properties", Device);
																														 }
																													 }, canRun);
		}

		/// <summary>
		/// Sets no device, command or helpers, so only the parameterless defaults below are
		/// available.
		/// </summary>
		public SetNetworkPropertiesViewModel()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Choices offered for AddressingMode, in display order.
		/// </summary>
		public AddressingMode[] AddressingModes { get; } =
		{
			AddressingMode.Dhcp,
			AddressingMode.Static
		};

		/// <summary>
		/// Holds the rules added in the constructor; IsValid observes it.
		/// </summary>
		public ValidationContext ValidationContext { get; } = new ValidationContext();

		public ReactiveCommand<Unit, Unit> SetIpAddressCommand { get; }

		internal DeviceViewModel Device { get; }
		internal IDevice         RealDevice { get; }

		public bool CanSetStaticProperties => _canSetStaticPropertiesHelper.Value;
		public bool CanDhcp                { get; }

		[Reactive]
		public AddressingMode AddressingMode { get; set; }

		[Reactive]
		public string IpAddress { get; set; }

		[Reactive]
		public string NewIpAddress { get; set; }

		[Reactive]
		public string SubnetMask { get; set; }

		[Reactive]
		public string Gateway { get; set; }

		#endregion
	}
}
