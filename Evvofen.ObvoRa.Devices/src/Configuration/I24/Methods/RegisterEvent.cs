/*
 * Registers for an event on a device and asks that responses go to an object address on this
 * computer. Each call rebuilds the instance's send list from scratch: four fixed entries, then one
 * entry per extra event parameter. The values are then sent in that same order, and the raw reply
 * message is returned.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

using Evvofen.ObvoRa.Devices.Helpers;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class RegisterEvent : I24Method
    {
        /// <summary>
        /// Bit values that can be combined; ExecuteAsync sends the combined value as one unsigned
        /// word.
        /// </summary>
        [Flags]
        public enum RegistrationFlags : ushort
        {
            DataDriven = 0x0001,
            Periodical = 0x0002,
            OnSet = 0x0004,
            OwnSet = 0x0008,
            Permanent = 0x0010,
            GetFormat = 0x0020,
            Packed = 0x0040,
            Pending = 0x8000,
        }

        public Task<i24Message> ExecuteAsync(string eventID, ushort responseID, RegistrationFlags flags, double responsePeriod, params I24DataType[] eventparams)
        {
            // Clearing first stops entries from an earlier call with a different number of event
            // parameters from piling up.
            sendTypeList.Clear();

            this.addSendParameter("EventID", 80);
            this.addSendParameter("ResponseDestination", 72);
            this.addSendParameter("RegistrationFlags", 2);
            this.addSendParameter("ResponsePeriod", 167);

            var i = 0;

            foreach (var eventparam in eventparams)
            {
                // The pre-increment numbers the entries from 1, so two extras are named #1 and #2,
                // and each takes its own value's type ID.
                this.addSendParameter("Event Parameter #" + ++i, eventparam.GetTypeID());
            }

            var responseAddress = new aesOBJECT_ADDR(0, i24Methods.GetComputerDevHandle(I24Helper.GetComputerIpAddress().ToString(), 5), responseID);

            var parameters = new Collection<I24DataType>()
            {
                (aesEVENT_ID)eventID,
                responseAddress,
                (UWORD)(ushort)flags,
                (evvofenSEC)responsePeriod
            };

            eventparams.ToList().ForEach(param =>
            {
                parameters.Add(param);
            });

            return ExecuteAsync(parameters, transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK, timeout: TimeSpan.FromMilliseconds(3000), retries: null, responseObjectHandle: responseID);
        }
    }
}
