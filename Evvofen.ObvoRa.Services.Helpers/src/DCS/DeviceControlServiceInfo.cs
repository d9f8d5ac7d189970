/*
 * Gives ServiceInfoBase the IDeviceControlService contract and a devicecontrol address pattern, so
 * endpoints for this service come from the base class.
 */
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.DCS;

namespace Evvofen.ObvoRa.Services.Helpers.DCS
{
    class DeviceControlServiceInfo : ServiceInfoBase
    {
        /// <summary>
        /// Reflected once, when the type initializes, and returned by every instance, so repeated
        /// endpoint builds reuse one description.
        /// </summary>
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(IDeviceControlService));


        protected override string ServiceAddressFormat
        {
            get
            {
                return "{0}://{1}/devicecontrol/{2}";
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
