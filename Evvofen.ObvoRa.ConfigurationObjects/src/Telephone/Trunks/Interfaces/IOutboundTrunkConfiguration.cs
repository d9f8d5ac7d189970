using System;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces
{
    /// <summary>
    /// Interface for outbound trunk configuration
    /// </summary>
    public interface IOutboundTrunkConfiguration : IEvvofenViewModelBase, IModelParser<Trunk>
    {
        /// <summary>
        /// Gets or sets whether to register out
        /// </summary>
        bool Register { get; set; }

        /// <summary>
        /// Gets or sets the authentication schema
        /// </summary>
        TrunkAuthenticationSchema? Schema { get; set; }

        /// <summary>
        /// Gets or sets the authentication realm
        /// </summary>
        String Realm { get; set; }

        /// <summary>
        /// Gets or sets the username
        /// </summary>
        String Username { get; set; }

        /// <summary>
        /// Gets or sets the authentication username
        /// </summary>
        String AuthenticationUsername { get; set; }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        String Password { get; set; }

        /// <summary>
        /// Gets or sets the distinct to value
        /// </summary>
        String DistinctTo { get; set; }

        /// <summary>
        /// Gets or sets whether the callerId is in the from
        /// </summary>
        bool? CallerIdInFrom { get; set; }

        /// <summary>
        /// Gets the extension string
        /// </summary>
        String Extension { get; set; }

        /// <summary>
        /// Gets or sets whether the extension is in the contact
        /// </summary>
        bool ExtensionInContact { get; set; }

        /// <summary>
        /// Gets or sets the proxy
        /// </summary>
        String Proxy { get; set; }

        /// <summary>
        /// Gets or sets the number of seconds the expiration should be
        /// </summary>
        int? ExpireSeconds { get; set; }

        /// <summary>
        /// Gets or sets the retry frequency in seconds
        /// </summary>
        int RetrySeconds { get; set; }

        /// <summary>
        /// Gets or sets the from user name override
        /// </summary>
        String FromUsername { get; set; }

        /// <summary>
        /// Gets or sets the from domain override
        /// </summary>
        String FromDomain { get; set; }

        /// <summary>
        /// Gets or sets the transport type to use when registering out
        /// </summary>
        TrunkAuthenticationRegisterTransports? RegisterTransport { get; set; }

        /// <summary>
        /// Gets or sets the type of callerId to ignore (forward diversion)
        /// </summary>
        CallerIdTypes CallerIdType { get; set; }

        /// <summary>
        /// Gets or sets whether to pass the called station ID through
        /// </summary>
        bool PassCalleeId { get; set; }

        /// <summary>
        /// Gets or sets whether to manually redirect
        /// </summary>
        bool ManualRedirect { get; set; }

        /// <summary>
        /// Gets or sets the outbound proxy
        /// </summary>
        IpLocation OutboundProxy { get; set; }

        /// <summary>
        /// Gets or sets whether to send display updates for the trunk
        /// </summary>
        bool SendDisplayUpdate { get; set; }
    }
}
