/*
 * Exposes the agent as a service with three contracts: one hosts, updates and removes managed
 * objects, one sends SNMP traps, and one opens the repository to tests. Calls are per call and may
 * run concurrently, so all state lives in static fields that Initialize fills. Initialize reads
 * the defaultSettings section, builds the trap endpoint list, takes the singleton repository and
 * creates the SNMP engine over it. It must run before any contract call, and UnInitialize disposes
 * the engine. A trap destination change replaces the in-memory list under a lock and is then
 * written back to the configuration file.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.ServiceModel;
using SnmpAgentLibrary.Management;
using SnmpAgentLibrary.Engine;
using SnmpAgentLibrary.Management.Extensions;
using SnmpAgent.Library.Contracts;
using SnmpAgent.Library.Contracts.Management;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Pipeline;


namespace SnmpAgentLibrary
{
    /// <summary>
    /// A new instance serves each call and calls may overlap, so instances hold nothing and all
    /// shared state is static.
    /// </summary>
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public sealed class SnmpAgentService : ISnmpAgentContract, ISnmpTrapContract, ITestableRepository
    {
        private static IManageableRepository Repository;
        private static ISnmpTrapEngine Snmp;
        /// <summary>
        /// Replaced as a whole by UpdateTrapDestination and read by SendTrap; both go through
        /// TrapEndpointsAccessLock.
        /// </summary>
        private static TrapEndpoint[] TrapEndpoints;
        private static object TrapEndpointsAccessLock = new object();

        /// <summary>
        /// Initializes the SnmpAgentService with the settings specified in the App.config file
        /// </summary>
        public static void Initialize()
        {
            Configuration curExe = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            DefaultSettingsSection settings = curExe.GetSection("defaultSettings") as DefaultSettingsSection;
            
            // One endpoint per configured trapDestinations entry, in configuration order. An empty
            // collection gives an empty array, so SendTrap then sends nothing.
            TrapEndpoints = new TrapEndpoint[settings.TrapDestinations.Count];
            for (int i = 0; i < TrapEndpoints.Length; i++)
            {
                TrapEndpoints[i] = new TrapEndpoint(settings.TrapDestinations[i].Ip, Convert.ToInt32(settings.TrapDestinations[i].Port), settings.TrapDestinations[i].Community);
            }

            // The engine receives the same singleton that backs the contract methods, as an
            // IQueryableRepository, so objects hosted through this service are the ones it can
            // query.
            Repository = ManagedObjectRepository.Create();
            // Engine keys "GetCommunity", "ListeningPort" and "LocalIpAddress" must exist; a
            // missing one yields null from the collection indexer and fails here. The v3 pass phrases
            // "AuthenticationPhrase" and "PrivacyPhrase" may be left out.
            Snmp = EvvofenSnmpEngine.Create((IQueryableRepository)Repository, settings.Engine["GetCommunity"].Value, Convert.ToInt32(settings.Engine["ListeningPort"].Value), settings.Engine["LocalIpAddress"].Value,
                settings.Engine["AuthenticationPhrase"]?.Value, settings.Engine["PrivacyPhrase"]?.Value);
        }

        /// <summary>
        /// Disposes the engine and clears its field; the repository and the trap list are left as
        /// they are.
        /// </summary>
        public static void UnInitialize()
        {
            Snmp.Dispose();
            Snmp = null;
        }

        #region ISnmpTrapContract Members

        void ISnmpTrapContract.SendTrap(string senderObjectId, int genericTrapType, int specificTrapType, VariableBind[] variableBinds)
        {
            // Holding the lock for the whole loop stops a concurrent UpdateTrapDestination from
            // swapping the list mid-send. Each destination gets one Send with identical arguments.
            lock (TrapEndpointsAccessLock)
            {
                foreach (TrapEndpoint endpoint in TrapEndpoints)
                {
                    Snmp.Send(endpoint.Ip, endpoint.Port, endpoint.Community, senderObjectId, genericTrapType, specificTrapType, variableBinds);
                }
            }
        }

        void ISnmpTrapContract.SendTrapTo(string destinationIp, int destinationPort, string community, string senderObjectId,
                                          int genericTrapType, int specificTrapType, VariableBind[] variableBinds)
        {
            // Sends to one destination given by the caller and never touches the shared list, so
            // no lock is taken.
            Snmp.Send(destinationIp, destinationPort, community, senderObjectId, genericTrapType, specificTrapType, variableBinds);
        }

        void ISnmpTrapContract.UpdateTrapDestination(TrapEndpoint[] endpoints)
        {
            lock (TrapEndpointsAccessLock)
            {
                // Copying into a new array means later changes to the caller's array do not reach
                // the live list.
                TrapEndpoints = new TrapEndpoint[endpoints.Length];
                endpoints.CopyTo(TrapEndpoints, 0);
            }

            //update the config file
            Configuration curExe = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            DefaultSettingsSection settings = curExe.GetSection("defaultSettings") as DefaultSettingsSection;
            // The section is writable, so the stored destinations can be cleared and rebuilt from
            // the same endpoints. Save writes them back, and the next Initialize loads the new
            // list.
            settings.TrapDestinations.Clear();
            foreach (TrapEndpoint endpoint in endpoints)
            {
                settings.TrapDestinations.Add(new TrapElement { Ip = endpoint.Ip, Port = endpoint.Port, Community = endpoint.Community });
            }
            curExe.Save();
        }

        #endregion

        #region ISnmpAgentContract Members

        void ISnmpAgentContract.HostManagedObjectUnconfirmed(ManagedObject obj)
        {
            // The repository status is discarded here; the confirmed variant below returns it.
            Repository.Add(obj);
        }

        SnmpAgentStatus ISnmpAgentContract.HostManagedObject(ManagedObject obj)
        {
            // The repository status is cast by its numeric value, so RepositoryStatus and
            // SnmpAgentStatus must keep matching values.
            return (SnmpAgentStatus)Repository.Add(obj);
        }

        void ISnmpAgentContract.UnhostManagedObjectUnconfirmed(string objectId)
        {
            Repository.Delete(objectId);
        }

        SnmpAgentStatus ISnmpAgentContract.UnhostManagedObject(string objectId)
        {
            return (SnmpAgentStatus)Repository.Delete(objectId);
        }

        void ISnmpAgentContract.UpdateManagedObjectUnconfirmed(ManagedObject obj)
        {
            Repository.Edit(obj);
        }

        SnmpAgentStatus ISnmpAgentContract.UpdateManagedObject(ManagedObject obj)
        {
            return (SnmpAgentStatus)Repository.Edit(obj);
        }

        #endregion

        #region ITestableRepository Members

        RepositoryStatus ITestableRepository.Add(ManagedObject obj)
        {
            // Test members forward to the repository's own ITestableRepository implementation,
            // which performs the conversions.
            return ((ITestableRepository)Repository).Add(obj);
        }

        RepositoryStatus ITestableRepository.Edit(ManagedObject obj)
        {
            return ((ITestableRepository)Repository).Edit(obj);
        }

        RepositoryStatus ITestableRepository.Delete(string objectId)
		{
			return ((ITestableRepository)Repository).Delete(objectId);
		}

        RepositoryStatus ITestableRepository.DeleteAll()
		{
			return ((ITestableRepository)Repository).DeleteAll();
        }

        ManagedObject ITestableRepository.Get(string objectId)
        {
            return ((ITestableRepository)Repository).Get(objectId);
        }

        ManagedObject[] ITestableRepository.GetAll()
        {
            return ((ITestableRepository)Repository).GetAll();
        }

        #endregion
    }
}
