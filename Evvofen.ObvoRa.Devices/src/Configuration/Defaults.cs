/*
 * Holds the process-wide retry count and timeout. Setting Retries or Timeout here also writes the
 * same value into Evvofen.Garrinor.Defaults, but a value set directly there is not copied back.
 */
using System;

namespace Evvofen.ObvoRa.Devices.Configuration
{
    public static class Defaults
    {
        private static int _retries = 2;
        public static int Retries 
        {
            get => _retries;
            set
            {
                _retries = value;
                Evvofen.Garrinor.Defaults.Retries = value;
            }
        }
        private static TimeSpan _timeout = TimeSpan.FromSeconds(2);
        public static TimeSpan Timeout
        {
            get => _timeout;
            set
            {
                _timeout = value;
                Evvofen.Garrinor.Defaults.Timeout = value;
            }
        }
        /// <summary>
        /// Has no Garrinor counterpart, so changing it affects only this class; it defaults to 10
        /// seconds.
        /// </summary>
        public static TimeSpan ConnectionBasedTimeout { get; set; } = TimeSpan.FromSeconds(10);
    }
}
