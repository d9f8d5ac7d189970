/*
 * Describes the IFaultLoggerService contract with a faults address pattern and narrows the
 * connection kinds to HTTP only; ServiceInfoBase builds the endpoints from these values.
 */
using System.Collections.Generic;
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.FaultLogger;

namespace Evvofen.ObvoRa.Services.Helpers.FaultLogger
{
    public class FaultLoggerServiceInfo : ServiceInfoBase
    {
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(IFaultLoggerService));

        /// <summary>
        /// Leaves out Tcp and NamedPipe, so only the two HTTP kinds are offered; a new list is
        /// built on each read, so a caller that changes it alters nothing else.
        /// </summary>
        protected override List<ConnectionTypes> Connections
        {
            get
            {
                return new List<ConnectionTypes>()
                {
                    ConnectionTypes.WebHttp,
                    ConnectionTypes.BasicHttp
                };
            }
        }

        protected override string ServiceAddressFormat 
        {
            get 
            {
                return "{0}://{1}/faults/{2}";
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
