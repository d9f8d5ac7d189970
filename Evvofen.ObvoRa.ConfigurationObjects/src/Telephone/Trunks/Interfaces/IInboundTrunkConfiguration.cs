using System;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces
{
    /// <summary>
    /// Interface for inbound trunk configuration
    /// </summary>
    public interface IInboundTrunkConfiguration : IEvvofenViewModelBase, IModelParser<Trunk>
    {
        /// <summary>
        /// Gets or sets the trunk owner
        /// </summary>
        ITrunkConfiguration Owner { get; }
        
        /// <summary>
        /// Gets or sets the username
        /// </summary>
        String Username { get; set; }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        String Password { get; set; }

        /// <summary>
        /// Gets or sets the extension
        /// </summary>
        UInt64? Extension { get; set; }

        /// <summary>
        /// Gets or sets whether the extension is tied to the username or not
        /// </summary>
        bool ExtensionAutoToUser { get; set; }

        /// <summary>
        /// Gets or sets the challenge realm type
        /// </summary>
        TrunkAuthenticationChallengeRealmTypes? ChallengeRealmType { get; set; }

        /// <summary>
        /// Gets whether enabling challenge realm type
        /// </summary>
        bool CanSetChallengeRealm { get; }

        /// <summary>
        /// Gets or sets the challenge realm
        /// </summary>
        String ChallengeRealm { get; set; }

        /// <summary>
        /// Gets or sets whether authenticating all packets on the inbound trunk
        /// </summary>
        bool AuthenticateAllPackets { get; set; }

        /// <summary>
        /// Gets or sets whether authenticating all inbound INVITEs
        /// </summary>
        bool AuthenticateCalls { get; set; }

        /// <summary>
        /// Gets or sets the IP and port on which to listen for SIP messages on
        /// </summary>
        IpLocation Sip { get; }

        /// <summary>
        /// Gets or sets the IP address on which to negotiate RTP on
        /// </summary>
        String RtpIpAddress { get; set; }

        /// <summary>
        /// Gets or sets whether to disable transcoding on the trunk
        /// </summary>
        bool DisableTranscoding { get; set; }

        /// <summary>
        /// Gets or sets whether Freeswitch should re-negotiate codec on reinvite
        /// </summary>
        bool RenegotiateCodecOnReinvite { get; set; }
        
        /// <summary>
        /// Gets or sets whether to disable authentication/registration when inbound
        /// </summary>
        bool DisableRegister { get; set; }

        /// <summary>
        /// Gets or sets the multiple registration behavior for the trunk
        /// </summary>
        TrunkMultipleRegistrationTypes MultipleRegistrations { get; set; }

        /// <summary>
        /// Gets or sets whether to accept blind registrations 
        /// </summary>
        bool AcceptBlindRegistration { get; set; }

        /// <summary>
        /// Gets or sets whether to force the username in the creds to match
        /// </summary>
        bool InboundForceMatchingUsername { get; set; }

        /// <summary>
        /// Gets or sets the number of seconds to force the expiry
        /// </summary>
        int? ForceExpireSeconds { get; set; }

        /// <summary>
        /// Gets or sets the number of seconds for the expiry window
        /// </summary>
        int? ExpiresMaxDeviationSeconds { get; set; }
            
    }
}
