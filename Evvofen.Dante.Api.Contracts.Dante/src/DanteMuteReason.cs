/*
 * Five independent mute cause flags. All false means no cause is set, and several can be true
 * together.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteMuteReason {
        public bool NoSync { get; set; }
        public bool ExternalClockUnlocked { get; set; }
        public bool InternalClockUnlocked { get; set; }
        public bool PtpMuted { get; set; }
        public bool UserMuted { get; set; }
    }
}
