/*
 * Displays one network adapter view model's details as text labels in a closable window. On
 * activation, each of eight view-model properties is bound one way to its own label. All of those
 * bindings, plus the close-button subscription, are disposed together when the window deactivates.
 * The view model is injected or resolved from the Splat locator.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using ReactiveUI;
using Splat;

namespace Evvofen.Discover.Views
{
    /// <summary>
    /// Interaction logic for NetworkPropertiesPopup.
    /// </summary>
    public partial class NetworkPropertiesPopup : ReactiveUI.ReactiveWindow<Evvofen.Discover.ViewModels.NetworkAdapterViewModel>
    {
        public NetworkPropertiesPopup(Evvofen.Discover.ViewModels.NetworkAdapterViewModel vm)
        {
            // The named labels must exist before the bindings below are created, which is why
            // initialization comes first.
            this.InitializeComponent();

            this.ViewModel = vm;

            this.WhenActivated(disposed =>
            {
                // The converter appends a suffix, so a Name of "Ethernet" is shown as "Ethernet
                // Details:".
                this.OneWayBind(this.ViewModel, x => x.Name, x => x.HeaderLabel.Text, x => x + " Details:")
                    .DisposeWith(disposed);
                // These bindings give no converter, so ReactiveUI's registered binding converters
                // decide how each value becomes label text.
                this.OneWayBind(this.ViewModel, x => x.Description, x => x.DescriptionLabel.Text)
                    .DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.MacAddress, x => x.MacLabel.Text)
                    .DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.DhcpEnabled, x => x.DhcpLabel.Text)
                    .DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.IpAddresses, x => x.IpLabel.Text)
                    .DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.SubnetMasks, x => x.SubnetLabel.Text)
                    .DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.Gateways, x => x.GatewayLabel.Text)
                    .DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.DnsServers, x => x.DnsLabel.Text)
                    .DisposeWith(disposed);

                Observable.FromEventPattern<EventArgs>(this.CloseButton, "Click")
                    .Subscribe(_ => this.Close())
                    .DisposeWith(disposed);
            });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkPropertiesPopup"/> class.
        /// </summary>
        public NetworkPropertiesPopup()
            : this(Splat.Locator.Current.GetService<Evvofen.Discover.ViewModels.NetworkAdapterViewModel>())
        {
        }
    }
}
