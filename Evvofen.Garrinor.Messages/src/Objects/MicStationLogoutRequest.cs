/*
 * Sends a mic station logout to object 0x1100, message 0x000E, with the two-byte mic number as
 * payload, and returns the raw reply.
 */
using System;

namespace Evvofen.Garrinor.Messages.Objects
{
    [Obsolete]
    public static class MicStationLogoutRequest
    {
        public static ResponseMessage Send(string iP, ushort micNumber, object synchContext, TimeSpan? timeout, int? retries)
        {
            return GarriNorServiceTalker.Instance.SendMessageWithRetries(iP, 0x1100, 0x000E, BitConverter.GetBytes(micNumber), synchContext, timeout, retries);
        }
    }
}
