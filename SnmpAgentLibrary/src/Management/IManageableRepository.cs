using SnmpAgent.Library.Contracts;
using SnmpAgent.Library.Contracts.Management;

namespace SnmpAgentLibrary.Management
{
    /// <summary>
    /// Defines the method to be implemented to manage your ReporitoryObject classes.
    /// </summary>
    public interface IManageableRepository
    {
        /// <summary>
        /// Adds a ManagedObject to the last limit of the collection.
        /// </summary>
        /// <param name="obj">The ManagedObject.</param>
        RepositoryStatus Add(ManagedObject obj);

        /// <summary>
        /// Edits the ManagedObject which matches the given objectId, if not it does not anything and reports the failure.
        /// </summary>
        /// <param name="obj">The ManagedObject.</param>
        RepositoryStatus Edit(ManagedObject obj);

        /// <summary>
        /// Deletes the ManagedObject which matches the objectId, if not it does not anything and reports the failure.
        /// </summary>
        /// <param name="objectId">ObjectIdentifier.</param>
        RepositoryStatus Delete(string objectId);
    }
}
