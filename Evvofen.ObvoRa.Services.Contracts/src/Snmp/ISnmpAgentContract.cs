using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Snmp
{
	/// <summary>
	/// Interface for SNMP Agent use
	/// </summary>
	[ServiceContract (
		Name = "ISnmpAgent",
		Namespace = "http://zendeza.com/SnmpAgent/Library/Contracts",
		SessionMode = System.ServiceModel.SessionMode.Allowed)]
	public interface ISnmpAgentContract:ISnmpTrapContract
	{
		#region Methods
		// Hosting Methods
		/// <summary>
		/// Host Managed Object - one way
		/// </summary>
		/// <param name="obj">ManagedObject to host</param>
		[OperationContract (IsOneWay=true)]
		void HostManagedObjectUnconfirmed(ManagedObject obj);

		/// <summary>
		/// Host Managed Object - with feedback
		/// </summary>
		/// <param name="obj">ManagedObject to host</param>
		/// <returns>SnmpAgentStatus</returns>
		[OperationContract]
		SnmpAgentStatus HostManagedObject(ManagedObject obj);

		// Unhost
		/// <summary>
		/// Un-Host Managed Object from SNMP Agent
		/// </summary>
		/// <param name="objectId">Object ID</param>
		[OperationContract (IsOneWay=true)]
		void UnhostManagedObjectUnconfirmed(string objectId);

		/// <summary>
		/// Returns status of attempt to un-host object
		/// </summary>
		/// <param name="objectId">Object ID</param>
		/// <returns>SnmpAgentStatus</returns>
		[OperationContract]
		SnmpAgentStatus UnhostManagedObject(string objectId);

		// Update
		/// <summary>
		/// Update Managed Object values
		/// </summary>
		/// <param name="obj">ManagedObject</param>
		[OperationContract (IsOneWay=true)]
		void UpdateManagedObjectUnconfirmed(ManagedObject obj);

		/// <summary>
		/// Update Managed Object values
		/// </summary>
		/// <param name="obj">ManagedObject</param>
		/// <returns>SnmpAgentStatus</returns>
		[OperationContract]
		SnmpAgentStatus UpdateManagedObject(ManagedObject obj);
		#endregion

	}
}
