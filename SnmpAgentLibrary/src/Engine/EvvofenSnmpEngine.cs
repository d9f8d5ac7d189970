/*
 * A process-wide SNMP agent: the first call to Create builds the single instance, which resolves a
 * local IPv4 address, sets up community and v3 user membership, maps read requests by SNMP version
 * to handlers that answer from the repository, and starts listening on every interface at the
 * given port. Later Create calls return that same instance and ignore their arguments. The
 * instance also sends SNMPv1 traps through ISnmpTrapEngine.Send. Dispose stops the shared engine
 * and clears the static fields, so a later Create builds a new engine.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using SnmpAgentLibrary.Management.Extensions;

using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Pipeline;
using Lextm.SharpSnmpLib.Security;
using Lextm.SharpSnmpLib.Messaging;

using SnmpAgent.Library.Contracts;
using SnmpAgent.Library.Contracts.Engine;

namespace SnmpAgentLibrary.Engine
{
    public class EvvofenSnmpEngine : ISnmpTrapEngine, IDisposable
    {
        /// <summary>
        /// Per-instance start time used as the trap uptime base; Send resets it when the uptime no
        /// longer fits.
        /// </summary>
        private DateTime EngineStartTime = DateTime.Now;
        /// <summary>
        /// Engine and Repository are static, so every caller shares the one set by the constructor.
        /// </summary>
        private static SnmpEngine Engine;
        private static IQueryableRepository Repository;
        /// <summary>
        /// Serialises trap sends across threads.
        /// </summary>
        private static object TrapThreadSafetyLock = new object();
        private static object SingletonEnforcementLock = new object();
        private IPAddress LocalIpAddress;
        private static EvvofenSnmpEngine Instance;
        public static EvvofenSnmpEngine Create(IQueryableRepository repository,
                                    string getCommunity,
                                    int listeningPort,
                                    string defaultLocalIpAddress = "",
                                    string authenticationPhrase = null,
                                    string privacyPhrase = null)
        {
            // The lock makes check-and-create atomic, so concurrent first calls produce one engine
            // and one bound port.
            lock (SingletonEnforcementLock)
            {
                if (Instance == null)
                {
                    Instance = new EvvofenSnmpEngine(repository, getCommunity, listeningPort, defaultLocalIpAddress, authenticationPhrase, privacyPhrase);
                }
            }

            return Instance;
        }

        private EvvofenSnmpEngine(IQueryableRepository repository,
                                    string getCommunity,
                                    int listeningPort,
                                    string defaultLocalIpAddress,
                                    string authenticationPhrase,
                                    string privacyPhrase)
        {
            Repository = repository;

            try
            {
                if (!string.IsNullOrEmpty(defaultLocalIpAddress))
                {
                    try
                    {
                        this.LocalIpAddress = IPAddress.Parse(defaultLocalIpAddress);
                    }
                    catch
                    {
                        this.LocalIpAddress = IPAddress.Loopback;
                    }
                }
                else
                {
                    this.LocalIpAddress = Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? IPAddress.Loopback;
                }
            }
            catch
            {
                this.LocalIpAddress = IPAddress.Loopback;
            }

            // The same community string is passed as both arguments for v1 and v2. v3 requests are
            // checked against the user registry instead.
            var membership = new ComposedMembershipProvider(new IMembershipProvider[]
            {
                new Version1MembershipProvider(new OctetString(getCommunity), new OctetString(getCommunity)),
                new Version2MembershipProvider(new OctetString(getCommunity), new OctetString(getCommunity)),
                new Version3MembershipProvider()
            });

            // Only GET, GETNEXT and GETBULK are mapped, so the agent answers read requests only.
            // v1 has its own handlers for GET and GETNEXT.
            var mappings = new HandlerMapping[] 
            {
                new HandlerMapping("v1", "GET", new GetV1MessageHandler()), 
                new HandlerMapping("v2,v3", "GET", new GetMessageHandler()),
                new HandlerMapping("v1", "GETNEXT", new GetNextV1MessageHandler()), 
                new HandlerMapping("v2,v3", "GETNEXT", new GetNextMessageHandler()),
                new HandlerMapping("v2,v3", "GETBULK", new GetBulkMessageHandler())
            };

            var factory = new MessageHandlerFactory(mappings);
            // The pass phrases come from the settings; a user whose phrases are not set is not registered.
            var users = new UserRegistry(new User[]
            {
                new User(new OctetString("neither"), string.Empty, new OctetString(""), string.Empty, new OctetString("")),
                string.IsNullOrEmpty(authenticationPhrase) ? null : new User(new OctetString("authen"), "MD5", new OctetString(authenticationPhrase), string.Empty, new OctetString("")),
                string.IsNullOrEmpty(authenticationPhrase) || string.IsNullOrEmpty(privacyPhrase) ? null : new User(new OctetString("privacy"), "MD5", new OctetString(authenticationPhrase), "DES", new OctetString(privacyPhrase))
            }.Where(user => user != null).ToArray());

            // The listener receives the user registry so v3 messages can be matched to a user.
            // Engine exceptions are written to the console rather than thrown to the caller.
            Engine = new SnmpEngine(new SnmpApplicationFactory(null, Repository, membership, factory), new Listener { Users = users }, new EngineGroup());
            Engine.Listener.AddBinding(new IPEndPoint(IPAddress.Any, listeningPort));
            Engine.ExceptionRaised += (sender, e) =>
            {
                Console.WriteLine(e.Exception.ToString());
            };

            // Starting inside the constructor means the agent is already serving when Create
            // returns.
            Engine.Start();
        }

        ~EvvofenSnmpEngine()
        {
            Dispose(false);
        }

        private bool Disposed;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// From the finalizer only the flag is set; the engine is stopped and the statics cleared
        /// only through Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.Disposed)
            {
                if (disposing)
                {
                    Engine.Stop();
                    Engine = null;
                    Repository = null;
                    LocalIpAddress = null;
                    // Clearing Instance lets a later Create construct and start a fresh engine.
                    Instance = null;
                }
            }

            this.Disposed = true;
        }


        #region ISnmpTrapEngine Members

        EngineStatus ISnmpTrapEngine.Send(string destinationIp, int destinationPort, string community, string senderObjectId, int genericTrapType, int specificTrapType, VariableBind[] variableBinds)
        {
            // Once disposed, Send reports Success without sending anything.
            if (this.Disposed)
            {
                return EngineStatus.Success;
            }

            IPAddress destinationAddress;
            try
            {
                destinationAddress = IPAddress.Parse(destinationIp);
            }
            catch (FormatException)
            {
                return EngineStatus.BadDestinationIp;
            }

            var varBinds = new List<Variable>();
            if (variableBinds != null)
            {
                foreach (var vb in variableBinds)
                {
                    // Each bind's value is converted according to its declared type. A null array
                    // sends a trap with no variable bindings.
                    var data = vb.Type.ToISnmpData(vb.Value);
                    varBinds.Add(new Variable(new ObjectIdentifier(vb.ObjectId), data));
                }
            }

            var rel = DateTime.Now - EngineStartTime;
            uint relative;
            try
            {
                // Uptime is in hundredths of a second. Elapsed seconds are rounded to a whole
                // number, then multiplied by 100, so 12.6 s gives 13 and then 1300. If the seconds
                // exceed the uint range, the conversion throws, the uptime becomes 0 and the base
                // restarts.
                relative = Convert.ToUInt32(rel.TotalSeconds) * 100;
            }
            catch (OverflowException)
            {
                relative = 0;
                EngineStartTime = DateTime.Now;
            }

            // The resolved local address fills the v1 agent-address field of the trap.
            var msg = new TrapV1Message(VersionCode.V1, LocalIpAddress, new OctetString(community),
                new ObjectIdentifier(senderObjectId), (GenericCode)genericTrapType, specificTrapType, relative, varBinds);
            // Only one trap is sent at a time.
            lock (TrapThreadSafetyLock)
            {
                msg.Send(new IPEndPoint(destinationAddress, destinationPort));
            }

            return EngineStatus.Success;
        }

        #endregion ISnmpTrapEngine Members
    }
}
