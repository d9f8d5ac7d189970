using Evvofen.ObvoRa.Types;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    /// <summary>
    /// The message that represents an updated configuration of a device.
    /// </summary>
    public class DeviceMessage
    {
        /// <summary>
        /// The device's Mac Address.
        /// </summary>
        public string MACAddress { get; set; }

        /// <summary>
        /// A list of IP Addresses the device (typically is an iE-RDC8) acts as proxy for.
        /// </summary>
        public List<string> IPAddresses{ get; set; } = new List<string>();

        /// <summary>
        /// A list of Dante names the device acts as proxy (i.e. indirectly Dante-connected 
        /// devices) for.
        /// </summary>
        public List<string> DanteNames { get; set; } = new List<string>();

        /// <summary>
        /// The description of the device, if provided.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The device's location, if given.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// The device's microphone number, if this is a microphone.
        /// </summary>
        public int? MicNumber { get; set; }

        /// <summary>
        /// This device's frame number, if it is a Microphone Controller.
        /// </summary>
        public int? FrameNumber { get; set; }

        /// <summary>
        /// This device's busline group number, if it belongs to a busline protection group.
        /// </summary>
        public int? GroupNumber { get; set; }

        /// <summary>
        /// Whether the device is online.
        /// </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        /// Whether the device is a MicSwitch, Intercom, or other type of:
        /// interlocked microphone.
        /// </summary>
        public DeviceTypes? Type { get; set; }

        /// <summary>
        /// For PowerLogic Pro and iP-RDAx4, the local ID of the interlocked device.
        /// </summary>
        public int? LocalID { get; set; }

        /// <summary>
        /// The device model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// The firmware version.
        /// </summary>
        public string Version { get; set; }
    }
}
