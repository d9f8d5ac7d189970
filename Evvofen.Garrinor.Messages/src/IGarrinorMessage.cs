using System;

namespace Evvofen.Garrinor.Messages
{
    //below are methods which
    //Do not require an expected response type, hence
    //the IGarrinorMessage return type
    public partial interface IGarrinorMessage
    {
        ushort ObjectID { get; }
        ushort MessageID { get; }
        ushort MessageNum { get; set; }
        byte[] GetFields();
        void SetFields(byte[] fields);

        /// <summary>
        /// Sends without waiting for a reply; the returned int comes from the talker.
        /// </summary>
        int SendAsync(string ip);

        /// <summary>
        /// Returns the interpreted reply, or null when no reply arrives.
        /// </summary>
        IGarrinorMessage Send(string ip, object synchContext, TimeSpan timeout, int retries);

        /// <summary>
        /// Sends a reply under this message's number and returns that number.
        /// </summary>
        ushort Respond(string ip, byte[] responseFields);
    }
}
