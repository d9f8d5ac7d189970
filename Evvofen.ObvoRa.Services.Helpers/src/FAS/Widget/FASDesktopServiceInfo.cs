/*
 * Pairs the IFASDesktopService contract with an address pattern under fas/desktop, leaving
 * endpoint construction to ServiceInfoBase.
 */
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.FAS.Desktop;

namespace Evvofen.ObvoRa.Services.Helpers.FAS.Widget
{
    class FASDesktopServiceInfo : ServiceInfoBase
    {
        /// <summary>
        /// A contract type that fails reflection here would surface as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(IFASDesktopService));

        protected override string ServiceAddressFormat
        {
            get
            {
                return "{0}://{1}/fas/desktop/{2}";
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
