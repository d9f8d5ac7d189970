/*
 * Pairs the IHeadendService contract with an address pattern under headendservice, leaving
 * endpoint construction to ServiceInfoBase.
 */
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Transit.HeadendInterface;

namespace Evvofen.ObvoRa.Services.Helpers.Transit
{
    public class HeadendServiceInfo : ServiceInfoBase
    {
        /// <summary>
        /// Reflected once, when the type initializes, and returned by every instance, so repeated
        /// endpoint builds reuse one description.
        /// </summary>
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(IHeadendService));

        protected override string ServiceAddressFormat 
        {
            get 
            {
                return "{0}://{1}/headendservice/{2}";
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
