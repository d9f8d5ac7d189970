using System;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces
{
    /// <summary>
    /// Interface for common trunk configuration
    /// </summary>
    public interface ICommonTrunkConfiguration : IEvvofenViewModelBase, IModelParser<Trunk>
    {
        /// <summary>
        /// Gets or sets TCP keep-alive
        /// </summary>
        int TcpKeepAlive { get; set; }

        /// <summary>
        /// Gets or sets whether using the callId as the UUID on inbound calls
        /// </summary>
        bool InboundUseCallIdAsUuid { get; set; }

        /// <summary>
        /// Gets or sets whether using the callId as the UUID on outbound calls
        /// </summary>
        bool OutboundUseCallIdAsUuid { get; set; }

        /// <summary>
        /// Gets or sets a comma separated list of inbound codec preferences
        /// </summary>
        String InboundCodecPreferences { get; set; }

        /// <summary>
        /// Gets or sets a comma separated list of outbound codec preferences
        /// </summary>
        String OutboundCodecPreferences { get; set; }

        /// <summary>
        /// Gets or sets the codec negotiation strategy
        /// </summary>
        TrunkCodecNegotiationStrategies InboundCodecNegotiationStrategy { get; set; }
        
        /// <summary>
        /// Gets or sets whether to renegotiate a codec on the outbound side if a new codec is proposed on re-INVITE
        /// </summary>
        bool InboundLateNegotiation { get; set; }

        /// <summary>
        /// Gets or sets whether the RTP/SRTP traffic is handled by FreeSwitch or not on a call-by-call basis on inbound calls
        /// </summary>
        bool? InboundBypassMedia { get; set; }

        /// <summary>
        /// Gets or sets whether the RTP/SRTP traffic is proxied by FreeSwitch or not on a call-by-call basis on inbound calls
        /// </summary>
        bool? InboundProxyMedia { get; set; }

        /// <summary>
        /// Gets or sets whether to diable RTP auto adjust
        /// </summary>
        bool DisableRtpAutoAdjust { get; set; }

        /// <summary>
        /// Gets or sets to ignore 183 no sdp
        /// </summary>
        bool Ignore183NoSdp { get; set; }

        /// <summary>
        /// Gets or sets whether or not to check for OPTIONS ping responses on signaling sessions
        /// </summary>
        bool EnableSoa { get; set; }

        /// <summary>
        /// Gets or sets whether to disable transfer
        /// </summary>
        bool DisableTransfer { get; set; }
        
        /// <summary>
        /// Gets or sets whether to unregister when an OPTIONS ping gets a non-200 response
        /// </summary>
        bool UnregisterOnOptionsFail { get; set; }

        /// <summary>
        /// Gets or sets whether to perform OPTIONS pings when registering the trunk
        /// </summary>
        bool OptionsPing { get; set; }

        /// <summary>
        /// Gets or sets the registration thread frequency in seconds
        /// </summary>
        int RegistrationThreadFrequencySeconds { get; set; }

        /// <summary>
        /// Gets or sets the nonce time to live
        /// </summary>
        int NonceTtlSeconds { get; set; }

        /// <summary>
        /// Gets or sets whether to enable session timers at all
        /// </summary>
        bool EnableSessionTimers { get; set; }

        /// <summary>
        /// Gets or sets the session timeout in seconds
        /// </summary>
        int SessionTimeoutSeconds { get; set; }

        /// <summary>
        /// Gets or sets whether to allow INVITES with Require: 100rel to be accepted as supported. This is required to allow SIP REFER method
        /// </summary>
        bool Enable100Rel { get; set; }

        /// <summary>
        /// Gets or sets the minimum session expires in seconds. Values between 90 and 1800 are allowed.
        /// </summary>
        int MinimumSessionExpiresSeconds { get; set; }

        /// <summary>
        /// Gets or sets whether to return a 503 response instead of 480 when the trunk is busy on inbound calls
        /// </summary>
        bool Respond503OnBusy { get; set; }
    }
}
