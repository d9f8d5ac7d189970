using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces
{
    /// <summary>
    /// Interface for SIP configuration
    /// </summary>
    public interface ISipConfiguration : IEvvofenViewModelBase, IModelParser<Trunk>
    {
        /// <summary>
        /// Gets or sets the parent trunk configuration
        /// </summary>
        ITrunkConfiguration TrunkConfiguration { get; set; }
        
        /// <summary>
        /// Gets or sets the SIP configuration type
        /// </summary>
        SipConfigurationModes SipConfigurationMode { get; set; }
        
        /// <summary>
        /// Gets or sets the IP address and port of the proxy
        /// </summary>
        IpLocation Proxy { get; }

        /// <summary>
        /// Gets or sets the IP address and port of the backup proxy
        /// </summary>
        IpLocation BackupProxy { get; }

        /// <summary>
        /// Gets or sets the DTMF type to be negotiated with the far-end
        /// </summary>
        DtmfTypes DtmfType { get; set; }

        /// <summary>
        /// Gets or sets the SIP transport type
        /// </summary>
        SipTransportTypes SipTransportType { get; set; }

        /// <summary>
        /// Gets the local TEL device
        /// </summary>
        IDevice LocalTelDevice { get; }

        /// <summary>
        /// Gets the list of SIP extensions
        /// </summary>
        IList<ISIPExtension> Extensions { get; set; }

        /// <summary>
        /// Gets a source collection view of the prompting sip extensions
        /// </summary>
        CollectionViewSource PromptingSipExtensions { get; }

        /// <summary>
        /// Gets a source collection view of the direct sip extensions
        /// </summary>
        CollectionViewSource DirectSipExtensions { get; }

        /// <summary>
        /// Gets a source collection view of the local sip extensions
        /// </summary>
        CollectionViewSource LocalSipExtensions { get; }
        
        /// <summary>
        /// Gets whether the SIP configuration can be set based on the sip configuration mode
        /// </summary>
        bool CanConfigureSip { get; }

        /// <summary>
        /// Gets whether the trunks extensions can be configured based on the sip configuration mode
        /// </summary>
        bool CanConfigureExtensions { get; }

        /// <summary>
        /// Gets whether the trunk can be configured based on the sip configuration mode
        /// </summary>
        bool CanConfigureTrunking { get; }

        /// <summary>
        /// Gets whether the local extensions can be configured based on the sip mode
        /// </summary>
        bool CanConfigureLocalExtensions { get; }

        /// <summary>
        /// Gets whether the trunk can configure the authorization Id
        /// </summary>
        bool CanHaveAuthorizationId { get; }

        /// <summary>
        /// Gets the parent system
        /// </summary>
        IVacs ParentSystem { get; }

        /// <summary>
        /// Gets or sets the add prompting sip extension command
        /// </summary>
        ICommand AddPromptingSipExtensionCommand { get; set; }

        /// <summary>
        /// Gets or sets the remove prompting sip extension command
        /// </summary>
        ICommand RemovePromptingSipExtensionCommand { get; set; }

        /// <summary>
        /// Gets or sets the add direct sip extension command
        /// </summary>
        ICommand AddDirectSipExtensionCommand { get; set; }

        /// <summary>
        /// Gets or sets the remove direct sip extension command
        /// </summary>
        ICommand RemoveDirectSipExtensionCommand { get; set; }

        /// <summary>
        /// Gets or sets the add local sip extension command
        /// </summary>
        ICommand AddLocalSipExtensionCommand { get; set; }

        /// <summary>
        /// Gets or sets the remove local sip extension command
        /// </summary>
        ICommand RemoveLocalSipExtensionCommand { get; set; }
        
        /// <summary>
        /// Gets or sets the currently selected prompting sip extension
        /// </summary>
        ISIPExtension CurrentlySelectedPromptingSipExtension { get; set; }

        /// <summary>
        /// Gets or sets the currently selected local sip extension
        /// </summary>
        ISIPExtension CurrentlySelectedLocalSipExtension { get; set; }

        /// <summary>
        /// Gets or sets the currently selected direct sip extension
        /// </summary>
        ISIPExtension CurrentlySelectedDirectSipExtension { get; set; }

        /// <summary>
        /// Gets or sets the user domain
        /// </summary>
        String UserDomain { get; set; }

        /// <summary>
        /// Gets the stun server (if it will be used)
        /// </summary>
        IpLocation StunServer { get; }

        /// <summary>
        /// Gets or sets the outbound proxy
        /// </summary>
        IpLocation OutboundProxy { get; }

        /// <summary>
        /// Gets or sets the local sip ip address
        /// </summary>
        String LocalSipIpAddress { get; set; }

        /// <summary>
        /// Gets or sets the amount of time in seconds before the registration request should timeout
        /// </summary>
        int RegistrationTimeoutSeconds { get; set; }

    }
}
