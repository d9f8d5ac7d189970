using System;
using System.Net.Http;

namespace Evvofen.ObvoRa.Devices.IPX.Messages
{
    /// <summary>
    /// System commands of an IPX speaker: content-less POSTs to /system/&lt;command&gt;, in the form
    /// of the frame's TitanOne SystemMessage. The command names are those of the methods; the
    /// enciphered commands are not in this code.
    /// </summary>
    public static class SystemMessage
    {
        public static IPXRequestMessage CreateReboot() => BuildContentlessPostRequest("/system/reboot");

        public static IPXRequestMessage CreateFactoryReset() => BuildContentlessPostRequest("/system/reset");

        public static IPXRequestMessage CreateFirmwareUpdate() => BuildContentlessPostRequest("/system/firmwareupdate");

        public static IPXRequestMessage CreateImportConfig() => BuildContentlessPostRequest("/system/importconfig");

        public static IPXRequestMessage CreateSave() => BuildContentlessPostRequest("/system/save");

        public static IPXRequestMessage CreateRevertApplications() => BuildContentlessPostRequest("/system/revertapplications");

        public static IPXRequestMessage CreateClearLogs() => BuildContentlessPostRequest("/system/clearlogs");

        public static IPXRequestMessage CreateClearSlpLogs() => BuildContentlessPostRequest("/system/clearslplogs");

        public static IPXRequestMessage CreateClearSlpLogsCipher() => throw Enciphered(nameof(CreateClearSlpLogsCipher));

        public static IPXRequestMessage CreateDeleteUpdateFileCipher() => throw Enciphered(nameof(CreateDeleteUpdateFileCipher));

        public static IPXRequestMessage CreateDeletePermanentRoutesCipher() => throw Enciphered(nameof(CreateDeletePermanentRoutesCipher));

        private static NotSupportedException Enciphered(string command) =>
            new NotSupportedException(command + ": the enciphered command text is not part of this code");

        /// <summary>
        /// An explicit zero-length body, so the POST carries Content-Length 0.
        /// </summary>
        private static IPXRequestMessage BuildContentlessPostRequest(string requestUri) =>
            new IPXRequestMessage(HttpMethod.Post, requestUri)
            {
                Content = new StringContent(string.Empty) { Headers = { ContentLength = 0 } }
            };
    }
}
