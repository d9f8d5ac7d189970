// Stand-in for Lextm.SharpSnmpLib.Pipeline: SnmpContext (one received request and its response),
// ILogger, and the membership providers (community checks; v3 is refused).
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Lextm.SharpSnmpLib.Messaging;

namespace Lextm.SharpSnmpLib.Pipeline
{
    /// <summary>
    /// A request received by the agent, and the response the pipeline builds for it.
    /// </summary>
    public sealed class SnmpContext
    {
        internal SnmpContext(VersionCode version, OctetString community, Pdu request, IPEndPoint sender)
        {
            Version = version;
            Community = community;
            Request = request;
            Sender = sender;
        }

        public VersionCode Version { get; }

        /// <summary>
        /// Null for a v3 request.
        /// </summary>
        public OctetString Community { get; }

        public IPEndPoint Sender { get; }

        /// <summary>
        /// The request PDU type, e.g. SnmpType.GetRequestPdu; Null for a v3 request.
        /// </summary>
        public SnmpType RequestType => Request?.Type ?? SnmpType.Null;

        internal Pdu Request { get; }

        internal Pdu Response { get; private set; }

        internal IList<Variable> RequestVariables => Request.Variables;

        /// <summary>
        /// The command name HandlerMapping matches on ("GET", "GETNEXT", "GETBULK", "SET").
        /// </summary>
        internal string Command
        {
            get
            {
                switch (RequestType)
                {
                    case SnmpType.GetRequestPdu:
                        return "GET";
                    case SnmpType.GetNextRequestPdu:
                        return "GETNEXT";
                    case SnmpType.GetBulkRequestPdu:
                        return "GETBULK";
                    case SnmpType.SetRequestPdu:
                        return "SET";
                    default:
                        return null;
                }
            }
        }

        internal void Respond(IList<Variable> variables)
        {
            Response = new Pdu { Type = SnmpType.ResponsePdu, RequestId = Request.RequestId, Variables = variables };
        }

        /// <summary>
        /// An error response echoes the request's variables (RFC 1157 4.1.2).
        /// </summary>
        internal void RespondError(ErrorCode status, int index)
        {
            Response = new Pdu
            {
                Type = SnmpType.ResponsePdu,
                RequestId = Request.RequestId,
                ErrorStatus = (int)status,
                ErrorIndex = index,
                Variables = Request.Variables.ToList()
            };
        }

        internal byte[] ResponseBytes() => MessageCodec.Encode(Version, Community, Response);
    }

    /// <summary>
    /// Told about each request the application has handled.
    /// </summary>
    public interface ILogger
    {
        void Log(SnmpContext context);
    }

    /// <summary>
    /// Decides whether a request is let in; a request no provider lets in gets no answer.
    /// </summary>
    public interface IMembershipProvider
    {
        bool AuthenticateRequest(SnmpContext context);
    }

    public sealed class ComposedMembershipProvider : IMembershipProvider
    {
        private readonly IMembershipProvider[] _providers;

        public ComposedMembershipProvider(IMembershipProvider[] providers)
        {
            _providers = providers;
        }

        public bool AuthenticateRequest(SnmpContext context) => _providers.Any(p => p.AuthenticateRequest(context));
    }

    /// <summary>
    /// Community check of one version: SET needs the set community, the reads the get community.
    /// </summary>
    public abstract class CommunityMembershipProvider : IMembershipProvider
    {
        private readonly VersionCode _version;
        private readonly OctetString _getCommunity;
        private readonly OctetString _setCommunity;

        protected CommunityMembershipProvider(VersionCode version, OctetString getCommunity, OctetString setCommunity)
        {
            _version = version;
            _getCommunity = getCommunity;
            _setCommunity = setCommunity;
        }

        public bool AuthenticateRequest(SnmpContext context)
        {
            if (context.Version != _version || context.Community == null)
            {
                return false;
            }

            return context.RequestType == SnmpType.SetRequestPdu
                ? _setCommunity.Equals(context.Community)
                : _getCommunity.Equals(context.Community);
        }
    }

    public sealed class Version1MembershipProvider : CommunityMembershipProvider
    {
        public Version1MembershipProvider(OctetString getCommunity, OctetString setCommunity)
            : base(VersionCode.V1, getCommunity, setCommunity)
        {
        }
    }

    /// <summary>
    /// SNMP v2c.
    /// </summary>
    public sealed class Version2MembershipProvider : CommunityMembershipProvider
    {
        public Version2MembershipProvider(OctetString getCommunity, OctetString setCommunity)
            : base(VersionCode.V2, getCommunity, setCommunity)
        {
        }
    }

    /// <summary>
    /// v3 (USM) is not implemented by this stand-in: every v3 request is refused (dropped unanswered).
    /// The users of Listener.Users are kept as configuration only.
    /// </summary>
    public sealed class Version3MembershipProvider : IMembershipProvider
    {
        public bool AuthenticateRequest(SnmpContext context) => false;
    }
}
