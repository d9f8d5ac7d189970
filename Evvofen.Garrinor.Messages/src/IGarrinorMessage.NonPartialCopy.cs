using System;
using System.Linq;

namespace Evvofen.Garrinor.Messages
{
    /// <summary>
    /// Non-generic view of a message. ObjectID and MessageID together identify the message type on
    /// the wire.
    /// </summary>
    public interface IGarrinorMessage
    {
        #region Properties

        // 2 bytes
        ushort ObjectID { get; }

        // 2 bytes
        ushort MessageID { get; }

        /// <summary>
        /// An optional two-byte message number can be added to assist the controller in differentiating messages from
        /// different systems.
        /// </summary>
        ushort MessageNum { get; set; }

        #endregion

        #region Methods

        // 2 bytes, length of the following fields
        void SetFields(byte[] fields);

        /// <summary>
        /// Obtains the fields for the message. If you are generating the fields yourself (or loading
        /// the fields from a string), be sure to set the length of the fields in the
        /// first two bytes (as per spec) before calling this method.
        /// </summary>
        byte[] GetFields();

        /// <summary>
        /// Returns an int rather than a response; the reply is not awaited here.
        /// </summary>
        int SendAsync(string ip);
        IGarrinorMessage Send(string ip, object synchContext, TimeSpan timeout, int retries);

        /// <summary>
        /// This method only returns the response fields, and only if the SetFields
        /// method of the response will accept the fields. Otherwise, it will throw an exception.
        /// </summary>
        ushort Respond(string ip, byte[] responseFields);

        #endregion

    }

    /// <summary>
    /// Typed counterpart of IGarrinorMessage whose Send returns the matching response type.
    /// </summary>
    public interface IGarrinorMessage<TResponse>
                        where TResponse : IGarrinorMessage
    {
        #region Properties

        ushort ObjectID { get; }
        ushort MessageID { get; }
        ushort MessageNum { get; set; }

        #endregion

        #region Methods

        void SetFields(byte[] fields);
        byte[] GetFields();
        int SendAsync(string ip);
        TResponse Send(string ip, object synchContext);
        /// <summary>
        /// The nullable timeout and retries let the caller leave them to the sender.
        /// </summary>
        TResponse Send(string ip, object synchContext, TimeSpan? timeout, int? retries);
        ushort Respond(string ip, byte[] responseFields);
        ushort Respond(string ip, TResponse response);

        #endregion
    }
}
