/*
 * Marks an indication as audible, visual or both.
 */
namespace Evvofen.ObvoRa.LiveFeed.Messages;

public enum AvIndicator
{
    None = 0,
    Audio = 1,
    Visual = 2,
    /// <summary>
    /// Numerically equals Audio | Visual.
    /// </summary>
    AudioVisual = 3,
}
