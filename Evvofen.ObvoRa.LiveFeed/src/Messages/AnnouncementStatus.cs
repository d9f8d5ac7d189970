/*
 * Byte-sized statuses numbered upward from Active = 0, so Busy is 1; Gone is fixed at 255.
 */
namespace Evvofen.ObvoRa.LiveFeed.Messages {
   public enum AnnouncementStatus : byte {
      Active = 0, Busy, Ready, Dying, Inactive, Finished, Killed,
      ActiveChime, Readychime, TTSWaiting, RequestRemote, RequestRtpStop,
      RequestRemoteEnd, RoutingDante, UnroutingDante, RoutingDanteChime, Gone = 255
   }
}
