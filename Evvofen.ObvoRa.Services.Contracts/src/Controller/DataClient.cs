using System.ServiceModel;
using System.ServiceModel.Description;


namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    // Implementation of a concrete client class 
    public class DataClient : ClientBase<IDataService>, IDataService
    {
        /// <summary>
        /// Uses the Controller IDataService, a separate contract from the ObvoRa one.
        /// </summary>
        public DataClient(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        #region IDataService

        /// <summary>
        /// Returns nothing, so no result reaches the caller through this call.
        /// </summary>
        public void FetchXml(string query)
        {
            Channel.FetchXml(query);
        }

        #endregion
    }
}
