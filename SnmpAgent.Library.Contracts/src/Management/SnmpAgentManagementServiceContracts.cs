/*
 * Declares a session-capable WCF service contract for adding, editing and deleting managed objects
 * and reading one by Id or all at once, along with the status codes the writes return. Those codes
 * reuse the numbers of SnmpAgentStatus: 0, 1, and 100 to 102.
 */
using System;
using System.Linq.Expressions;
using System.ServiceModel;

namespace SnmpAgent.Library.Contracts.Management
{
    #region Repository Management
    [ServiceContract(SessionMode = SessionMode.Allowed, Namespace="http://vendor.example/SnmpAgent/Library/Contracts/Management")]
    public interface ITestableRepository
    {
        [OperationContract]
        RepositoryStatus Add(ManagedObject obj);

        [OperationContract]
        RepositoryStatus Edit(ManagedObject obj);

        [OperationContract]
        RepositoryStatus Delete(String objectId);

        [OperationContract]
        RepositoryStatus DeleteAll();

        [OperationContract]
        ManagedObject Get(String objectId);

        [OperationContract]
        ManagedObject[] GetAll();
    }

    public enum RepositoryStatus
    {
        Failure = 0,

        Success = 1,

        ObjectIdTaken = 100,

        ObjectNotFound = 101,

        TypeMismatch = 102
    };
    #endregion
}
