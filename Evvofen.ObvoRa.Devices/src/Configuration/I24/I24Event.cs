/*
 * Base for device events. RegisterForAsync registers through the parent object's RegisterEvent
 * method, stores the response ID that incoming replies are matched against, and marks the event as
 * registered, which the generic subclass requires before handlers attach. DeregisterForAsync calls
 * DeregisterEvent.
 */
using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    public abstract class I24Event : i24EventInterpreter
    {
        protected ushort ResponseID;
        internal bool BeenRegisteredFor;
        internal aesEVENT_ID ID;

        public I24Object ParentObject { get; set; }

        public string Description { get; set; }

        public sealed override aesEVENT_ID EventID { get => ID; protected set => ID = value; }

        /// <summary>
        /// ResponseID and the flag are set only after the device call completes, so a failed
        /// registration keeps handlers blocked. A null parameter list is sent as an empty array.
        /// </summary>
        protected async Task RegisterForAsync(ushort responseID, double responsePeriodSeconds, RegisterEvent.RegistrationFlags flags, params I24DataType[] parameters)
        {
            await ParentObject.RegisterEventMethod.ExecuteAsync(
                    EventID.ToString(), // eventToRegisterFor
                    responseID, // responseToReceive
                    flags, // flags
                    responsePeriodSeconds,
                    parameters ?? Array.Empty<I24DataType>()
                ).ConfigureAwait(false);

            this.ResponseID = responseID;
            BeenRegisteredFor = true;
        }

        internal virtual async Task DeregisterForAsync(ushort responseID)
        {
            // Does nothing without a parent or event ID, and leaves BeenRegisteredFor and
            // ResponseID as they are.
            if (ParentObject != null && EventID != null)
                await ParentObject.DeregisterEventMethod.ExecuteAsync(EventID.Value, responseID).ConfigureAwait(false);
        }
    }
}
