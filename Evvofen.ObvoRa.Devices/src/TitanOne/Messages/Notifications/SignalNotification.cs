/*
 * Reads the "signals" object of a notification into three string lists, for amps, A channels and B
 * channels, using GetStringList.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;

// ReSharper disable once CheckNamespace - extension of primary namespace
namespace Evvofen.ObvoRa.Devices.TitanOne.Messages.Notifications
{
    public class SignalNotification
    {
        /// <summary>
        /// Has five states. NoChange comes first, so it is the enum's default value of zero.
        /// </summary>
        public enum Color
        {
            NoChange,
            Green,
            Yellow,
            Red,
            Black
        }

        public List<string> Amps { get; private set; }
        public List<string> ChannelAs { get; private set; }
        public List<string> ChannelBs { get; private set; }

        /// <summary>
        /// Fails only on null json. Each list comes directly from GetStringList.
        /// </summary>
        public static bool TryBuild(IDictionary<string, object> json, out SignalNotification notification)
        {
            notification = null;
            if (json == null) return false;

            notification = new SignalNotification()
            {
                Amps = json.GetStringList("amps"),
                ChannelAs = json.GetStringList("channelAs"),
                ChannelBs = json.GetStringList("channelBs")
            };
            return true;
        }
    }
}
