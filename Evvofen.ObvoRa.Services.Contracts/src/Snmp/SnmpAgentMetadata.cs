using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Snmp
{
	#region Enums
	/// <summary>
	/// Access levels for SNMP object
	/// </summary>
	[DataContract (Namespace = "http://zendeza.com/SnmpAgent/Library/Contracts")]
	public enum AccessLevels
	{
		/// <summary>
		/// The serialized member names form the wire contract, so renaming a member breaks existing
		/// clients.
		/// </summary>
		[EnumMember] ReadOnly,
		[EnumMember] WriteOnly,
		[EnumMember] ReadWrite
	}

	/// <summary>
	/// Engine status
	/// </summary>
	public enum EngineStatus
	{
		Failure,
		Success,
		/// <summary>
		/// Numbered 200 to line up with EngineBadDestinationIp in SnmpAgentStatus.
		/// </summary>
		BadDestinationIp = 200
	}

	/// <summary>
	/// Managed object data types
	/// </summary>
	[DataContract (Namespace = "http://zendeza.com/SnmpAgentLibrary")]
	public enum ManagedDataTypes
	{
		[EnumMember] OctetString,
		[EnumMember] Integer32,
		[EnumMember] NullType,
		[EnumMember] ObjectId,
		[EnumMember] IpAddress,
		[EnumMember] Counter32,
		[EnumMember] Gauge32,
		[EnumMember] TimeTicks,
		[EnumMember] Counter64
	}

	/// <summary>
	/// Operation results for repository operations
	/// </summary>
	public enum RepositoryStatus
	{
		Failure,
		Success,
		/// <summary>
		/// These numeric values match the Repository entries in SnmpAgentStatus, so a repository
		/// result can be cast across without a lookup table.
		/// </summary>
		ObjectIdTaken = 100,
		ObjectNotFound = 101,
		TypeMismatch = 102
	}
	#endregion

	#region MessageContracts
	/// <summary>
	/// Operation results for SNMP Agent operations
	/// </summary>
	[DataContract (Namespace = "http://zendeza.com/SnmpAgentLibrary")]
	public enum SnmpAgentStatus
	{
		[EnumMember] Failure,
		[EnumMember] Success,
		[EnumMember] RepositoryObjectIdTaken = 100,
		[EnumMember] RepositoryObjectNotFound = 101,
		[EnumMember] RepositoryTypeMismatch = 102,
		/// <summary>
		/// Reported when the engine is given a destination IP it cannot use.
		/// </summary>
		[EnumMember] EngineBadDestinationIp = 200
	}
	#endregion
}
