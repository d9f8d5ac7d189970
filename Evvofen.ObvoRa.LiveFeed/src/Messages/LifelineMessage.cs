using System.Linq;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    /// <summary>
    /// A lifeline message.
    /// </summary>
    public class LifelineMessage
    {
        /// <summary>
        /// The system number, to identify how many systems one should expect to see a lifeline from.
        /// 
        /// Not necessarily unique.
        /// </summary>
        public int SystemNumber { get; set; }

        /// <summary>
        /// If non-null, indicates if the system is currently monitoring its bus for reset events.
        /// </summary>
        public bool? CurrentlyMonitoring { get; set; }

        /// <summary>
        /// If non-null, indicates if VACS is currently active on the system. Omitted if not.
        /// </summary>
        public bool? VacsActive { get; set; }

        /// <summary>
        /// If non-null, indicates if the polling process is running. Omitted if not.
        /// </summary>
        public bool? PollStatus { get; set; }
    }
}
