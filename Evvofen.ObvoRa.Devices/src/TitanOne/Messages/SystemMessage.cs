/*
 * Factories for five bodiless POST commands under /system (reboot, reset, restart, shutdown and
 * halt), all built by one shared helper.
 */
using System.Net.Http;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public static class SystemMessage
    {
        public static TitanOneRequestMessage CreateReboot()
        {
            return BuildContentlessPostRequest("/system/reboot");
        }

        public static TitanOneRequestMessage CreateReset()
        {
            return BuildContentlessPostRequest("/system/reset");
        }

        public static TitanOneRequestMessage CreateRestart()
        {
            return BuildContentlessPostRequest("/system/restart");
        }

        public static TitanOneRequestMessage CreateShutdown()
        {
            return BuildContentlessPostRequest("/system/shutdown");
        }

        public static TitanOneRequestMessage CreateHalt()
        {
            return BuildContentlessPostRequest("/system/halt");
        }

        /// <summary>
        /// Attaches an empty StringContent with Content-Length set to 0, so the POST carries an
        /// explicit zero-length body instead of no content at all. Each call returns a new message,
        /// which gets its own fresh X-Request-ID from the base constructor.
        /// </summary>
        internal static TitanOneRequestMessage BuildContentlessPostRequest(string requestUri)
        {
            var message = new TitanOneRequestMessage(HttpMethod.Post, requestUri);
            message.Content = new StringContent(string.Empty)
            {
                Headers =
                {
                    ContentLength = 0
                }
            };
            return message;
        }
    }
}
