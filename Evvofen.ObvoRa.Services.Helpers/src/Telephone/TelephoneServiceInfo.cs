/*
 * Supplies ServiceInfoBase with the ITelephoneService contract and a telephone address pattern for
 * building this service's endpoints.
 */
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Telephone;

namespace Evvofen.ObvoRa.Services.Helpers.Telephone
{
    class TelephoneServiceInfo : ServiceInfoBase
    {
        /// <summary>
        /// Reflected once per type and returned by every instance, so repeated endpoint builds
        /// reuse one description.
        /// </summary>
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(ITelephoneService));


        protected override string ServiceAddressFormat
        {
            get
            {
                return "{0}://{1}/telephone/{2}";
            }
        }

        protected override ContractDescription Contract
        {
            get
            {
                return ContractSingleton;
            }
        }
    }
}
