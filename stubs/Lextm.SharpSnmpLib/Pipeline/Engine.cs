// Stand-in for Lextm.SharpSnmpLib.Pipeline: SnmpApplicationFactory, EngineGroup and SnmpEngine, the
// agent that receives requests from its Listener and answers them.
using System;
using System.Net;
using Lextm.SharpSnmpLib.Messaging;

namespace Lextm.SharpSnmpLib.Pipeline
{
    /// <summary>
    /// Holds what answers a request: the membership check, the handler routing and the objects.
    /// </summary>
    public sealed class SnmpApplicationFactory
    {
        private readonly ILogger _logger;
        private readonly IQueryableRepository _repository;
        private readonly IMembershipProvider _membership;
        private readonly MessageHandlerFactory _handlers;

        public SnmpApplicationFactory(ILogger logger, IQueryableRepository repository, IMembershipProvider membership, MessageHandlerFactory handlers)
        {
            _logger = logger;
            _repository = repository;
            _membership = membership;
            _handlers = handlers;
        }

        /// <summary>
        /// Fills the context's response; leaves it empty when the request is not let in.
        /// A request no mapping handles is answered with genErr.
        /// </summary>
        internal void Process(SnmpContext context)
        {
            if (!_membership.AuthenticateRequest(context))
            {
                return;
            }

            var handler = _handlers.GetHandler(context);
            if (handler == null)
            {
                context.RespondError(ErrorCode.GenError, 0);
            }
            else
            {
                try
                {
                    handler.Handle(context, _repository);
                }
                catch
                {
                    context.RespondError(ErrorCode.GenError, 0);
                    throw;
                }
            }

            _logger?.Log(context);
        }
    }

    /// <summary>
    /// Engine-wide state: the engine's start time (v3 engine ids are not kept: v3 is refused).
    /// </summary>
    public sealed class EngineGroup
    {
        public DateTime StartTime { get; } = DateTime.UtcNow;
    }

    public sealed class ExceptionRaisedEventArgs : EventArgs
    {
        public ExceptionRaisedEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    public sealed class SnmpEngine
    {
        private readonly SnmpApplicationFactory _factory;

        public SnmpEngine(SnmpApplicationFactory factory, Listener listener, EngineGroup group)
        {
            _factory = factory;
            Listener = listener;
            Group = group;
            Listener.MessageReceived += OnMessageReceived;
        }

        public Listener Listener { get; }

        public EngineGroup Group { get; }

        /// <summary>
        /// A request that could not be decoded or answered.
        /// </summary>
        public event EventHandler<ExceptionRaisedEventArgs> ExceptionRaised;

        public void Start() => Listener.Start();

        public void Stop() => Listener.Stop();

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            SnmpContext context = null;
            try
            {
                var pdu = MessageCodec.Decode(e.Data, e.Data.Length, out var version, out var community);
                context = new SnmpContext(version, community, pdu, e.Sender);
                // Responses and traps sent to the agent port are not requests: nothing to answer.
                if (pdu != null && pdu.Type != SnmpType.ResponsePdu && pdu.Type != SnmpType.TrapV1Pdu)
                {
                    _factory.Process(context);
                }
            }
            catch (Exception ex)
            {
                ExceptionRaised?.Invoke(this, new ExceptionRaisedEventArgs(ex));
            }

            if (context?.Response != null)
            {
                e.Reply(context.ResponseBytes());
            }
        }
    }
}
