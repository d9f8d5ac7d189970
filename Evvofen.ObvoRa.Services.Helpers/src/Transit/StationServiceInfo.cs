/*
 * Pairs the IStationService contract with an address pattern under stationservice, leaving
 * endpoint construction to ServiceInfoBase.
 */
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Transit.StationInterface;

namespace Evvofen.ObvoRa.Services.Helpers.Transit
{
    public class StationServiceInfo : ServiceInfoBase
    {
        /// <summary>
        /// Reflected once, when the type initializes, and returned by every instance, so repeated
        /// endpoint builds reuse one description.
        /// </summary>
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(IStationService));

        protected override string ServiceAddressFormat 
        {
            get 
            {
                return "{0}://{1}/stationservice/{2}";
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
