/*
 * Int message IDs; VisualDisplayController casts ResetVisualDisplay to ushort.
 */
namespace Evvofen.Garrinor.Messages.Objects.VisualController
{
    public enum MessageID : int
    {
        ResetVisualDisplay = 0x000a,
        DisplayDeferTextMessage = 0x0002
    }
}
