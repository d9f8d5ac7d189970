/*
 * Supplies the ILirService contract and a lir address pattern to ServiceInfoBase, which builds
 * this service's endpoints.
 */
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Lir;

namespace Evvofen.ObvoRa.Services.Helpers.Lir
{
    public class LirServiceInfo : ServiceInfoBase
    {
        /// <summary>
        /// Computed once per type in the static initializer and shared by all instances.
        /// </summary>
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(ILirService));


        protected override string ServiceAddressFormat
        {
            get
            {
                return "{0}://{1}/lir/{2}";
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
