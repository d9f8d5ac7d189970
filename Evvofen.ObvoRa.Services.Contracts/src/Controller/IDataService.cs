/*
 * WCF contract with one request-reply operation that sends a query string and returns nothing.
 */
using System.ServiceModel;


namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    [ServiceContract]
    public interface IDataService
    {
        [OperationContract]
        void FetchXml(string query);
    }
}
