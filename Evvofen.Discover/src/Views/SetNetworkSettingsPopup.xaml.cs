/*
 * Edits a device's network settings in a popup window. On activation it binds the address,
 * addressing-mode and static-field controls to the view model and closes the window once
 * SetIpAddressCommand has finished running. Separately, at construction, a background task reads
 * the subnet mask, gateway and DHCP state from the view model's RealDevice. It then pushes those
 * values into the view model on the UI thread. The parameterless constructor supplies a fresh view
 * model.
 */
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.ViewModels;
using Microsoft.VisualStudio.Threading;
using Evvofen.ObvoRa.Devices;
using System.Reactive;
using System.Reactive.Concurrency;

namespace Evvofen.Discover.Views;

/// <summary>
/// Interaction logic for SetNetworkSettingsPopup.xaml
/// </summary>
public partial class SetNetworkSettingsPopup : ReactiveWindow<SetNetworkPropertiesViewModel>
{
    public SetNetworkSettingsPopup()
        : this(new SetNetworkPropertiesViewModel())
    {

    }

    public SetNetworkSettingsPopup(SetNetworkPropertiesViewModel vm)
    {
        InitializeComponent();
        ViewModel = vm;
        WindowStartupLocation = WindowStartupLocation.CenterScreen;

        this.WhenActivated(disposed =>
        {
            this.OneWayBind(ViewModel, x => x.IpAddress, x => x.IpAddressLabel.Content).DisposeWith(disposed);
            this.OneWayBind(ViewModel, x => x.AddressingModes, x => x.AddressingModeBox.ItemsSource).DisposeWith(disposed);
            this.OneWayBind(ViewModel, x => x.CanDhcp, x => x.AddressingModeBox.IsEnabled).DisposeWith(disposed);

            this.BindCommand(ViewModel, x => x.SetIpAddressCommand, x => x.OkButton);

            this.Bind(ViewModel, x => x.AddressingMode, x => x.AddressingModeBox.SelectedItem).DisposeWith(disposed);
            this.Bind(ViewModel, x => x.NewIpAddress, x => x.StaticIpBox.Text).DisposeWith(disposed);
            this.OneWayBind(ViewModel, x => x.CanSetStaticProperties, x => x.StaticIpBox.IsEnabled);

            this.Bind(ViewModel, x => x.SubnetMask, x => x.SubnetMaskBox.Text).DisposeWith(disposed);
            this.OneWayBind(ViewModel, x => x.CanSetStaticProperties, x => x.SubnetMaskBox.IsEnabled);

            this.Bind(ViewModel, x => x.Gateway, x => x.DefaultGatewayBox.Text).DisposeWith(disposed);
            this.OneWayBind(ViewModel, x => x.CanSetStaticProperties, x => x.DefaultGatewayBox.IsEnabled);

            // IsExecuting emits false before any run, so closing on every false would shut the
            // window at once. The flag is set on the first true, so only the later true-to-false
            // step closes it, e.g. false (ignored), true (flag set), false (Close).
            bool executed = false;
            ViewModel.SetIpAddressCommand.IsExecuting.Subscribe(x =>
            {
                if (executed && x == false)
                {
                    Close();
                }
                if (x == true && executed == false) executed = true;

            });

            this.CloseButton.Click += (sender, args) => this.Close();
        });

        

        

        // Runs once per constructed window, outside WhenActivated, so reactivation does not reload
        // the device values.
        var device = ViewModel.RealDevice;
        Task.Run(async () =>
        {
            AddressingMode mode;
            if (device.SubnetMask == null) await device.GetSubnetMaskAsync();
            if (device.Gateway == null) await device.GetGatewayAsync();
            // Devices that do not implement IDhcpEnabled are always shown in Static mode.
            if (device is IDhcpEnabled dhcp)
            {
                var enabled = await dhcp.GetDhcpEnabledAsync();
                mode = enabled ? AddressingMode.Dhcp : AddressingMode.Static;
            }
            else
            {
                mode = AddressingMode.Static;
            }

            // The view model properties drive bound controls, so they are set on the main-thread
            // scheduler rather than on the background task's thread.
            _ = RxApp.MainThreadScheduler.Schedule(() =>
            {
                ViewModel.IpAddress = device.IP?.ToString();
                // The editable address starts as the current one, so the text box shows the
                // present IP until the user changes it.
                ViewModel.NewIpAddress = ViewModel.IpAddress;
                ViewModel.SubnetMask = device.SubnetMask?.ToString();
                ViewModel.AddressingMode = mode;
                ViewModel.Gateway = device.Gateway?.ToString();
            });

        }).Forget();
    }
}
