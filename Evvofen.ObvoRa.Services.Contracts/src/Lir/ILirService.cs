using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Lir
{
    /// <summary>
    /// LIR-1200 configuration service (written from LirClient and Lir1200).
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/")]
    public interface ILirService
    {
        [OperationContract]
        string Echo(string message);

        [OperationContract]
        SimpleResponse UpdateConfig(LirConfigData data);

        [OperationContract]
        LirConfigData GetConfig();
    }
}
