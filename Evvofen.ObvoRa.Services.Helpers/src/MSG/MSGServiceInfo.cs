/*
 * Gives ServiceInfoBase the IMSGService contract and an address pattern under msg, from which it
 * builds endpoints.
 */
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.MSG;

namespace Evvofen.ObvoRa.Services.Helpers.MSG
{
    class MSGServiceInfo : ServiceInfoBase
    {
        /// <summary>
        /// Computed once per type in the static initializer and shared by all instances.
        /// </summary>
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(IMSGService));


        protected override string ServiceAddressFormat
        {
            get
            {
                return "{0}://{1}/msg/{2}";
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
