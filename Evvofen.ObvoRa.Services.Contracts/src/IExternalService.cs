using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts
{
    /// <summary>
    /// Common contract of a configurable external service (written from EvvofenClientBase): echo,
    /// reset, reboot, and reading and writing its configuration.
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/")]
    public interface IExternalService<TConfigData> where TConfigData : class
    {
        [OperationContract]
        string Echo(string message);

        [OperationContract]
        void Reset();

        [OperationContract]
        void Reboot();

        [OperationContract]
        SimpleResponse UpdateConfig(TConfigData data);

        [OperationContract]
        TConfigData GetConfig();
    }
}
