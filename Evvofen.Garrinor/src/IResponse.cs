/*
 * Lets the talker deliver replies to pending items and stop them at shutdown.
 */
namespace Evvofen.Garrinor
{
    internal interface IResponse
    {
        void MessageReceived(string responseIP, ResponseMessage responseMessage);
        void Cleanup();
    }
}
