using System;

namespace Evvofen.Garrinor
{
    // This class defines what the defaults are. They include:
    // * Time to wait for a response
    // * Number of retries.
    public static class Defaults
    {
        /// <summary>
        /// The time to wait for a reply after each send attempt.
        /// </summary>
        public static TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds( 2 );
        /// <summary>
        /// The number of resends after the first send, so 2 allows three sends in all.
        /// </summary>
        public static int Retries { get; set; } = 2;
    }
}
