/*
 * Placeholder response type for messages that expect no reply. It meets the class and
 * IGarrinorMessage constraints, and every member is explicit, returning zero or null or doing
 * nothing.
 */
using System;

namespace Evvofen.Garrinor.Messages
{
    public class NoResponse : IGarrinorMessage
    {
        #region IGarrinorMessage Members

        ushort IGarrinorMessage.ObjectID => 0;

        ushort IGarrinorMessage.MessageID => 0;

        ushort IGarrinorMessage.MessageNum { get; set; }

        void IGarrinorMessage.SetFields(byte[] fields)
        { }

        byte[] IGarrinorMessage.GetFields()
        {
            // Fields are null here, not an empty array.
            return null;
        }

        int IGarrinorMessage.SendAsync(string ip)
        {
            return 0;
        }

        IGarrinorMessage IGarrinorMessage.Send(string ip, object synchContext, TimeSpan timeout, int retries)
        {
            return null;
        }

        ushort IGarrinorMessage.Respond(string ip, byte[] responseFields)
        {
            return 0;
        }

        #endregion
    }
}
