using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;

namespace Evvofen.Discover.ViewModels
{
    /// <summary>
    ///     Defines the <see cref="NetworkAdapterViewModel" />.
    /// </summary>
    public class NetworkAdapterViewModel : ReactiveObject
    {
        /// <summary>
        ///     Gets or sets the Description.
        /// </summary>
        [Reactive]
        public string Description { get; set; }

        /// <summary>
        ///     Gets or sets the Name.
        /// </summary>
        [Reactive]
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the MacAddress.
        /// </summary>
        [Reactive]
        public string MacAddress { get; set; }

        /// <summary>
        ///     Gets or sets the DhcpEnabled.
        /// </summary>
        [Reactive]
        public string DhcpEnabled { get; set; }

        /// <summary>
        ///     Gets or sets the IpAddresses.
        /// </summary>
        [Reactive]
        public string IpAddresses { get; set; }

        /// <summary>
        ///     Gets or sets the SubnetMasks.
        /// </summary>
        [Reactive]
        public string SubnetMasks { get; set; }

        /// <summary>
        ///     Gets or sets the Gateways.
        /// </summary>
        [Reactive]
        public string Gateways { get; set; }

        /// <summary>
        ///     Gets or sets the DnsServers.
        /// </summary>
        [Reactive]
        public string DnsServers { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether IsSelected.
        /// </summary>
        [Reactive]
        public bool IsSelected { get; set; }

        /// <summary>
        ///     Gets or sets the Guid.
        /// </summary>
        [Reactive]
        public Guid Guid { get; set; }
    }
}
