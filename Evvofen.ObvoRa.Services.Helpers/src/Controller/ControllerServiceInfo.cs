/*
 * Supplies ServiceInfoBase with the IControllerService contract and an address pattern under vAcs,
 * from which the base class builds this service's endpoints.
 */
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Controller;

namespace Evvofen.ObvoRa.Services.Helpers.Controller
{
    class ControllerServiceInfo : ServiceInfoBase
    {
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(IControllerService));


        protected override string ServiceAddressFormat
        {
            get
            {
                // The three placeholders take a scheme, a host with port and a trailing segment,
                // as SystemSupervisionServiceInfo fills them.
                return "{0}://{1}/vAcs/{2}";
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
