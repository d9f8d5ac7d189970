/*
 * Supplies the IVirtual528Service contract and an address pattern under virtual528 to
 * ServiceInfoBase, which builds this service's endpoints.
 */
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Virtual528;

namespace Evvofen.ObvoRa.Services.Helpers.Virtual528
{
    public class Virtual528ServiceInfo : ServiceInfoBase
    {
        /// <summary>
        /// Reflected once, when the type initializes, and returned by every instance, so repeated
        /// endpoint builds reuse one description.
        /// </summary>
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(IVirtual528Service));


        protected override string ServiceAddressFormat
        {
            get
            {
                return "{0}://{1}/virtual528/{2}";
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
