using System;

namespace Evvofen.Garrinor.Messages
{
    //Below methods need to know the expected response base type
    public partial interface IGarrinorMessage<TResponse> : IGarrinorMessage where TResponse : class, IGarrinorMessage
    {
        /// <summary>
        /// Waits for a typed reply with the talker's default timeout and retries.
        /// </summary>
        TResponse Send(string ip, object synchContext);

        TResponse Send(string ip, object synchContext, TimeSpan? timeout, int? retries);
    }
}
