/*
 * Bell states; Error is -1, so the zero default of an unset value is Scheduled.
 */
namespace Evvofen.ObvoRa.Types
{
    public enum BellStatus
    {
        Error = -1,
        Scheduled = 0,
        Played = 1,
        Skipped = 2,
        Waiting = 3
    }
}
