using System;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using SnmpAgent.Library.Contracts.Management;


namespace SnmpAgent.Library.Contracts
{
    /// <summary>
    /// Inheriting ISnmpTrapContract puts the trap operations on this same endpoint.
    /// </summary>
    [ServiceContract(SessionMode=SessionMode.Allowed, Name="ISnmpAgent", Namespace="http://vendor.example/SnmpAgent/Library/Contracts")]
    public interface ISnmpAgentContract : ISnmpTrapContract
    {
        /// <summary>
        /// Host a new ManagedObject in the Agent
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void HostManagedObjectUnconfirmed(ManagedObject obj);
        /// <summary>
        /// Host a new ManagedObject in the Agent and indicates via return value
        /// whether the hosting succeeded
        /// </summary>
        [OperationContract]
        SnmpAgentStatus HostManagedObject(ManagedObject obj);

        /// <summary>
        /// Unhost a managed object from the Agent
        /// </summary>
        [OperationContract(IsOneWay=true)]
        void UnhostManagedObjectUnconfirmed(String objectId);
        /// <summary>
        /// Unhost a managed object from the agent and indicate whether the
        /// operation succeeded
        /// </summary>
        [OperationContract]
        SnmpAgentStatus UnhostManagedObject(String objectId);

        /// <summary>
        /// Update a hosted managed object that is hosted in the agent
        /// NOTE: this method searches for the object in the ManagedObjectRepository
        /// by its Id, meaning that the Id that you provide here is OVERRODE (this
        /// method's behavior does NOT result in changing the Id of an object)
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void UpdateManagedObjectUnconfirmed(ManagedObject obj);
        /// <summary>
        /// Update a hosted managed object that is hosted in the agent and indicate
        /// whether the operation succeeded
        /// NOTE: this method searches for the object in the ManagedObjectRepository
        /// by its Id, meaning that the Id that you provide here is OVERRODE (this
        /// method's behavior does NOT result in changing the Id of an object)
        /// </summary>
        [OperationContract]
        SnmpAgentStatus UpdateManagedObject(ManagedObject obj);
    }

    [ServiceContract(SessionMode = SessionMode.Allowed, Name="ISnmpTrap", Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public interface ISnmpTrapContract
    {
        /// <summary>
        /// The caller receives no status, so a bad destination or sender goes unreported.
        /// </summary>
        [OperationContract(IsOneWay=true)]
        void SendTrap(String senderObjectId, int genericTrapType, int specificTrapType, VariableBind[] variableBinds);
        
        [OperationContract(IsOneWay = true)]
        void SendTrapTo(string destinationIp, int destinationPort, string community, string senderObjectId, 
            int genericTrapType, int specificTrapType, VariableBind[] variableBinds);

        /// <summary>
        /// This takes the whole set of destinations at once.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void UpdateTrapDestination(TrapEndpoint[] endpoints);
    }
}
