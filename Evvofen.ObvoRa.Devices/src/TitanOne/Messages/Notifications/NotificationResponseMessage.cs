/*
 * Builds a notification response from an HTTP reply by parsing the body into up to three optional
 * parts: faults, logic inputs and signals. Each part goes through its own type's TryBuild, so an
 * absent or malformed part leaves only that property null. A non-OK reply is returned with all
 * three parts null and its body unread.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages.Notifications
{
    public class NotificationResponseMessage : TitanOneResponseMessage
    {
        public FaultNotification Faults { get; set; }
        public LogicNotification Logic { get; set; }
        public SignalNotification Signals { get; set; }

        public static NotificationResponseMessage Create(HttpResponseMessage message, JoinableTaskFactory tf)
        {
            var response = new NotificationResponseMessage(message);
            if (message.StatusCode != HttpStatusCode.OK)
            {
                return response;
            }

            // The body is parsed only after the status check, through the DeserializeObject
            // extension using the given JoinableTaskFactory.
            var json = message.Content.DeserializeObject(tf);

            if (json.ContainsKey("faults"))
            {
                // The as cast yields null for a value that is not an object, so TryBuild returns
                // false and Faults stays null.
                if (FaultNotification.TryBuild(json["faults"] as IDictionary<string, object>, out var notification))
                {
                    response.Faults = notification;
                }
            }

            if (json.ContainsKey("logicInputs"))
            {
                if (LogicNotification.TryBuild(json["logicInputs"] as IDictionary<string, object>, out var notification))
                {
                    response.Logic = notification;
                }
            }

            if (json.ContainsKey("signals"))
            {
                if (SignalNotification.TryBuild(json["signals"] as IDictionary<string, object>, out var notification))
                {
                    response.Signals = notification;
                }
            }

            return response;
        }

        private NotificationResponseMessage(HttpResponseMessage message) : base(message)
        {
        }
    }
}
