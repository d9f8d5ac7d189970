using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Snmp
{
	/// <summary>
	/// Interface for SNMP Trap use
	/// </summary>
	[ServiceContract (
		Name = "ISnmpTrap",
		Namespace = "http://zendeza.com/SnmpAgent/Library/Contracts",
		SessionMode = System.ServiceModel.SessionMode.Allowed)]
	public interface ISnmpTrapContract
	{
		#region Methods
		/// <summary>
		/// Send Generic Trap
		/// </summary>
		/// <param name="senderObjectId">Sender object ID</param>
		/// <param name="genericTrapType">Generic trap type</param>
		/// <param name="specificTrapType">Specific trap type</param>
		/// <param name="variableBinds">List of variable binds</param>
		[OperationContract (IsOneWay=true)]
		void SendTrap(
			string senderObjectId,
			int genericTrapType,
			int specificTrapType,
			VariableBind[] variableBinds
			);

		/// <summary>
		/// One way, so the caller gets no result back and cannot learn whether the destination
		/// address or port was accepted.
		/// </summary>
		[OperationContract (IsOneWay=true)]
		void SendTrapTo(
			string destinationIp,
			int destinationPort,
			string community,
			string senderObjectId,
			int genericTrapType,
			int specificTrapType,
			VariableBind[] variableBinds
			);

		/// <summary>
		/// One way like the other trap operations; the caller is not told whether the new endpoint
		/// list was applied.
		/// </summary>
		[OperationContract (IsOneWay=true)]
		void UpdateTrapDestination(TrapEndpoint[] endpoints);

		#endregion
	}
}
