// Stand-in for Lextm.SharpSnmpLib.Pipeline: the GET/GETNEXT/GETBULK message handlers and the
// mapping from (version, command) to handler.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lextm.SharpSnmpLib.Pipeline
{
    public interface IMessageHandler
    {
        /// <summary>
        /// Answers the context's request from the repository.
        /// </summary>
        void Handle(SnmpContext context, IQueryableRepository repository);
    }

    /// <summary>
    /// v1 GET: an unknown OID fails the whole request with noSuchName at its index.
    /// </summary>
    public sealed class GetV1MessageHandler : IMessageHandler
    {
        public void Handle(SnmpContext context, IQueryableRepository repository)
        {
            var result = new List<Variable>();
            var index = 0;
            foreach (var variable in context.RequestVariables)
            {
                index++;
                var found = repository.GetObject(variable.Id);
                if (found == null)
                {
                    context.RespondError(ErrorCode.NoSuchName, index);
                    return;
                }

                result.Add(new Variable(variable.Id, found.Data));
            }

            context.Respond(result);
        }
    }

    /// <summary>
    /// v2c GET: an unknown OID is answered with noSuchObject in its place.
    /// </summary>
    public sealed class GetMessageHandler : IMessageHandler
    {
        public void Handle(SnmpContext context, IQueryableRepository repository)
        {
            context.Respond(context.RequestVariables
                .Select(v => new Variable(v.Id, repository.GetObject(v.Id)?.Data ?? new ExceptionValue(SnmpType.NoSuchObject)))
                .ToList());
        }
    }

    /// <summary>
    /// v1 GETNEXT: past the last object the request fails with noSuchName.
    /// </summary>
    public sealed class GetNextV1MessageHandler : IMessageHandler
    {
        public void Handle(SnmpContext context, IQueryableRepository repository)
        {
            var result = new List<Variable>();
            var index = 0;
            foreach (var variable in context.RequestVariables)
            {
                index++;
                var next = repository.GetNextObject(variable.Id);
                if (next == null)
                {
                    context.RespondError(ErrorCode.NoSuchName, index);
                    return;
                }

                result.Add(new Variable(next.ObjectId, next.Data));
            }

            context.Respond(result);
        }
    }

    /// <summary>
    /// v2c GETNEXT: past the last object the variable is answered with endOfMibView.
    /// </summary>
    public sealed class GetNextMessageHandler : IMessageHandler
    {
        public void Handle(SnmpContext context, IQueryableRepository repository)
        {
            context.Respond(context.RequestVariables.Select(v => Next(repository, v.Id)).ToList());
        }

        internal static Variable Next(IQueryableRepository repository, ObjectIdentifier id)
        {
            var next = repository.GetNextObject(id);
            return next == null ? new Variable(id, new ExceptionValue(SnmpType.EndOfMibView)) : new Variable(next.ObjectId, next.Data);
        }
    }

    /// <summary>
    /// v2c GETBULK (RFC 3416 4.2.3): one GETNEXT for each of the first non-repeaters variables,
    /// then up to max-repetitions GETNEXT steps for each of the others, interleaved row by row.
    /// </summary>
    public sealed class GetBulkMessageHandler : IMessageHandler
    {
        /// <summary>
        /// The largest response that still fits a UDP datagram; repetitions beyond it are dropped.
        /// </summary>
        private const int MaxResponseSize = 65507;

        public void Handle(SnmpContext context, IQueryableRepository repository)
        {
            var request = context.RequestVariables;
            var nonRepeaters = Math.Min(Math.Max(context.Request.ErrorStatus, 0), request.Count);
            var maxRepetitions = Math.Max(context.Request.ErrorIndex, 0);
            var result = new List<Variable>();
            for (var i = 0; i < nonRepeaters; i++)
            {
                result.Add(GetNextMessageHandler.Next(repository, request[i].Id));
            }

            var cursors = request.Skip(nonRepeaters).Select(v => v.Id).ToArray();
            for (var repetition = 0; repetition < maxRepetitions && cursors.Length > 0; repetition++)
            {
                var allEnded = true;
                for (var c = 0; c < cursors.Length; c++)
                {
                    var next = GetNextMessageHandler.Next(repository, cursors[c]);
                    result.Add(next);
                    if (next.Data.TypeCode != SnmpType.EndOfMibView)
                    {
                        allEnded = false;
                        cursors[c] = next.Id;
                    }
                }

                if (allEnded)
                {
                    break;
                }
            }

            context.Respond(result);
            while (result.Count > nonRepeaters && context.ResponseBytes().Length > MaxResponseSize)
            {
                result.RemoveAt(result.Count - 1);
            }
        }
    }

    /// <summary>
    /// Routes a request to a handler by version ("v1", "v2", "v3", comma-separated) and command
    /// ("GET", "GETNEXT", "GETBULK", "SET").
    /// </summary>
    public sealed class HandlerMapping
    {
        private readonly string[] _versions;
        private readonly string _command;

        public HandlerMapping(string version, string command, IMessageHandler handler)
        {
            _versions = version.Split(',').Select(v => v.Trim().ToUpperInvariant()).ToArray();
            _command = command.Trim().ToUpperInvariant();
            Handler = handler;
        }

        public IMessageHandler Handler { get; }

        public bool CanHandle(SnmpContext context) =>
            _command == context.Command && _versions.Contains(context.Version.ToString());
    }

    public sealed class MessageHandlerFactory
    {
        private readonly HandlerMapping[] _mappings;

        public MessageHandlerFactory(HandlerMapping[] mappings)
        {
            _mappings = mappings;
        }

        /// <summary>
        /// The first mapping's handler for the request, or null.
        /// </summary>
        public IMessageHandler GetHandler(SnmpContext context) => _mappings.FirstOrDefault(m => m.CanHandle(context))?.Handler;
    }
}
