/*
 * Reads the "logicInputs" object of a notification into two integer lists, On and Off, through the
 * GetIntList extension.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;

// ReSharper disable once CheckNamespace - extension of primary namespace
namespace Evvofen.ObvoRa.Devices.TitanOne.Messages.Notifications
{
    public class LogicNotification
    {
        public List<int> On { get; private set; }
        public List<int> Off { get; private set; }

        /// <summary>
        /// Fails only on null json. Otherwise both lists are taken as GetIntList returns them, even
        /// for a missing key.
        /// </summary>
        public static bool TryBuild(IDictionary<string, object> json, out LogicNotification notification)
        {
            notification = null;
            if (json == null) return false;

            notification = new LogicNotification()
            {
                On = json.GetIntList("on"),
                Off = json.GetIntList("off")
            };
            return true;
        }
    }
}
