/*
 * Same numbers as DigitalAudioConnectionResponseBehavior, but stored as int.
 */
namespace Evvofen.Garrinor.Messages
{
    public enum ResponseBehaviors : int
    {
        DoNotRespond = 0x0,
        ImmediateResponse = 0x1,
        DelayedResponse = 0x5,
    }
}
