using System.ServiceModel.Description;

using Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa;


namespace Evvofen.ObvoRa.Services.Helpers.Data.Obvora
{
    /// <summary>
    /// Provides helpers for the Data service.
    /// </summary>
    class DataServiceInfo : ServiceInfoBase
    {
        protected override string ServiceAddressFormat
        {
            get { return "{0}://{1}/data/{2}"; }
        }

        protected override ContractDescription Contract
        {
            get { return ContractSingleton; }
        }

        /// <summary>
        /// The contract description is built once and shared by every instance. The factories
        /// create a new instance on every call.
        /// </summary>
        private readonly static ContractDescription ContractSingleton =
            ContractDescription.GetContract(typeof (IDataService));
    }
}
