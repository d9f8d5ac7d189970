using System;

namespace Evvofen.Garrinor.Messages.Objects
{
    /// <summary>
    /// Sends a reset to a visual display controller.
    /// </summary>
    [Obsolete]
    public static class VisualDisplayController
    {
        public const ushort ObjectID = (ushort)GarrinorObjectIDs.VisualController;

        public static class ResetDevice
        {
            public const ushort MessageID = (ushort)VisualController.MessageID.ResetVisualDisplay;

            /// <summary>
            /// Send the Reset command to the end device.
            /// </summary>
            /// <param name="ip">The IP address of the end device to send to.</param>
            /// <param name="timeout">The message response timeout.</param>
            /// <param name="retries">The number of times to retry (0 = no retries).</param>
            /// <returns>The response message from the end device.</returns>
            public static ResponseMessage Send(string ip, object synchObject, TimeSpan? timeout, int? retries)
            {
                // The reset carries no fields, so an empty array is sent.
                return GarriNorServiceTalker.Instance.SendMessageWithRetries(ip, ObjectID, MessageID, new byte[] { }, synchObject, timeout, retries);
            }

            /// <summary>
            /// Send the Reset command to the end device.
            /// </summary>
            /// <param name="ip">The IP address of the end device to send to.</param>
            /// <returns>The response message from the end device.</returns>
            public static ResponseMessage Send(string ip, object synchObject)
            {
                // Null timeout and retries are passed through to the service talker.
                return Send(ip, synchObject, null, null);
            }
        }
    }
}
