/*
 * Defines bell status values sent as integers in scheduled tone messages, zone kinds, and the
 * code/value pair that messages store.
 */
namespace Evvofen.ObvoRa.LiveFeed
{
    public enum BellStatus
    {
        Error = -1,
        Scheduled = 0,
        Played = 1,
        Skipped = 2,
        Waiting = 3
    }

    public enum ZoneType
    {
        ztNone = 0,
        ztAudio,
        ztVisual,
        ztRelay
    }

    internal struct LiveFeedAttribute
    {
        public char Code;
        public string Value;
    }
}
