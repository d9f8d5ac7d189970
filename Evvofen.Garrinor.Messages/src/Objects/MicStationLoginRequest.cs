/*
 * Sends a mic station login to object 0x1100, message 0x000F, as the mic number followed by the
 * passcode, and returns the raw reply. The two overloads differ only in passcode width: a ushort
 * gives a four-byte payload and a uint gives six bytes. Obsolete makes every use raise a compiler
 * warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Garrinor.Messages.Objects
{
    [Obsolete]
    public static class MicStationLoginRequest
    {
        public static ResponseMessage Send(string iP, ushort micNumber, ushort passCode, object synchContext, TimeSpan? timeout, int? retries)
        {
            var fields = new List<byte>();
            fields.AddRange(BitConverter.GetBytes(micNumber));
            fields.AddRange(BitConverter.GetBytes(passCode));
            return GarriNorServiceTalker.Instance.SendMessageWithRetries(iP, 0x1100, 0x000F, fields.ToArray(), synchContext, timeout, retries);
        }

        public static ResponseMessage Send(string iP, ushort micNumber, uint passCode, object synchContext, TimeSpan? timeout, int? retries)
        {
            var fields = new List<byte>();
            fields.AddRange(BitConverter.GetBytes(micNumber));
            fields.AddRange(BitConverter.GetBytes(passCode));
            return GarriNorServiceTalker.Instance.SendMessageWithRetries(iP, 0x1100, 0x000F, fields.ToArray(), synchContext, timeout, retries);
        }
    }
}
