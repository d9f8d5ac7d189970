/*
 * Describes the Virtual528 caller service for ServiceInfoBase, using the IVirtual528CallerService
 * contract, loaded once and shared, and the virtual528caller address path.
 */
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Virtual528;

namespace Evvofen.ObvoRa.Services.Helpers.Virtual528
{
    /// <summary>
    /// Provides helpers for the Virtual528 service.
    /// </summary>
    public class Virtual528CallerServiceInfo : ServiceInfoBase
    {
        protected override string ServiceAddressFormat
        {
            get { return "{0}://{1}/virtual528caller/{2}"; }
        }

        protected override ContractDescription Contract
        {
            get { return ContractSingleton; }
        }

        private readonly static ContractDescription ContractSingleton =
            ContractDescription.GetContract(typeof(IVirtual528CallerService));
    }
}
