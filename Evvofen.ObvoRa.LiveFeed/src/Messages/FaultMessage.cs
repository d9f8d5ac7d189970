using System;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    /// <summary>
    /// A fault message.
    /// </summary>
    public class FaultMessage
    {
        /// <summary>
        /// A number uniquely identifying this fault.
        /// </summary>
        public uint FaultID { get; set; }

        /// <summary>
        /// This fault's definition number; can be used to identify what the fault is.
        /// </summary>
        public ushort FaultNumber { get; set; }

        /// <summary>
        /// The device number of the device experiencing the fault.
        /// </summary>
        public uint DeviceID { get; set; }

        /// <summary>
        /// This fault type (0=device, 1=system, 2=audio).
        /// </summary>
        public ushort FaultType { get; set; }

        /// <summary>
        /// This fault's description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The time at which this fault occurred for the first time.
        /// </summary>
        public DateTime FirstOccurrence { get; set; }

        /// <summary>
        /// The time at which this fault last occurred.
        /// </summary>
        public DateTime LastOccurrence { get; set; }

        /// <summary>
        /// True if the fault is still active, false otherwise.
        /// </summary>
        public bool Faulted { get; set; }

        /// <summary>
        /// An optional bit of additonal data describing the fault. Interpretation of this use is left up to
        /// the consuming application.
        /// </summary>
        public short? Optional { get; set; }

        /// <summary>
        /// True if the fault is suppressed.
        /// </summary>
        public bool Suppressed { get; set; }
    }
}
