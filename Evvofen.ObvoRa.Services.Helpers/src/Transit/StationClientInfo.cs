/*
 * Pairs the IStationClient contract with an address pattern under stationclient, leaving endpoint
 * construction to ServiceInfoBase.
 */
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Transit.StationInterface;

namespace Evvofen.ObvoRa.Services.Helpers.Transit
{
    public class StationClientInfo : ServiceInfoBase
    {
        /// <summary>
        /// Reflected once, when the type initializes, and returned by every instance, so repeated
        /// endpoint builds reuse one description.
        /// </summary>
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(IStationClient));

        protected override string ServiceAddressFormat 
        {
            get 
            {
                return "{0}://{1}/stationclient/{2}";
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
