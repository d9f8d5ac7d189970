using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Snmp
{
	/// <summary>
	/// Repository Interface for unit testing
	/// </summary>
	[ServiceContract (
		Namespace = "http://zendeza.com/SnmpAgent/Library/Contracts/Management",
		SessionMode = System.ServiceModel.SessionMode.Allowed)]
	public interface ITestableRepository
	{
		#region Methods
		// Managed Object functions
		/// <summary>
		/// Add a managed object
		/// </summary>
		/// <param name="obj">Managed Object to be added</param>
		/// <returns>RepositoryStatus</returns>
		[OperationContract]
		RepositoryStatus Add(ManagedObject obj);

		/// <summary>
		/// Edit a managed object
		/// </summary>
		/// <param name="obj">Managed object to be edited</param>
		/// <returns>RepositoryStatus</returns>
		[OperationContract]
		RepositoryStatus Edit(ManagedObject obj);

		/// <summary>
		/// Deletes a managed object (must have correct ObjectId)
		/// </summary>
		/// <param name="objectId">Object Id - used as a key</param>
		/// <returns>RepositoryStatus</returns>
		[OperationContract]
		RepositoryStatus Delete(string objectId);

		/// <summary>
		/// Delete all managed objects in repository
		/// </summary>
		/// <returns>RepositoryStatus</returns>
		[OperationContract]
		RepositoryStatus DeleteAll();

		/// <summary>
		/// Get a Managed object (must have correct ObjectId)
		/// </summary>
		/// <param name="objectId">Object Id - used as a key</param>
		/// <returns>Managed Object - null if not found</returns>
		[OperationContract]
		ManagedObject Get(string objectId);

		/// <summary>
		/// Returns all ManagedObjects in repository
		/// </summary>
		/// <returns>Array of ManagedObject types</returns>
		[OperationContract]
		ManagedObject[] GetAll();
		#endregion
	}
}
