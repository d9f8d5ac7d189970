/*
 * Names the byte-sized codes for announcement kinds.
 */
namespace Evvofen.ObvoRa.LiveFeed.Messages;
public enum AnnouncementType : byte
{
    None = 0,
    Live = 1,
    LiveOrDelayed = 2,
    Delayed = 3,
    Prerecorded = 4,
    Record = 5,
    TimeTalker = 6,
    AASMan = 7,
    TCASPrerecorded = 8,
    TCASLive = 9,
    Intercom = 10,
    Monitor = 11,
    Mute = 12,
    TTS = 13,
    SMS = 14,
    Event = 15,
    Security = 16,
    CombinedLive = 17,
    CombinedPrerecorded = 18,
    /// <summary>
    /// No member has value 19; a byte of 19 still casts to this type but matches no name.
    /// </summary>
    CombinedDelayed = 20,
    StopAnnc = 21
}
