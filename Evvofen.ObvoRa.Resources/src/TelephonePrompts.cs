/*
 * Exposes a fixed set of telephone prompt recordings embedded as resources, each as a byte array,
 * with every prompt offered as an _8Khz and a _16Khz property. Each property is a computed getter
 * that passes its resource stream to getBytes, so every read copies the whole recording into a
 * newly allocated array rather than returning a cached one. Callers that play a prompt repeatedly
 * can keep the array they receive instead of reading the property again. The class holds no state
 * of its own.
 */
using System.IO;

namespace Evvofen.ObvoRa.Resources
{
    using Evvofen.ObvoRa.Resources.Properties;

    /// <summary>
    /// These are in .wav format.
    /// </summary>
    public static class TelephonePrompts
    {
        /// <summary>
        /// The 8 kHz block; each property reads one resource whose name ends in _8khz. Property
        /// names do not always match the resource spelling, as with ToMonitorRoomPress4 and
        /// CantStartAnnouncement, so search by the resource name when replacing a recording.
        /// </summary>
        public static byte[] Welcome_8Khz => getBytes(Resources.welcome_8khz);
        public static byte[] ForLivePagingPress2_8Khz => getBytes(Resources.forlivepagingpress2_8khz);
        public static byte[] ForIntercomPress1_8Khz => getBytes(Resources.forintercompress1_8khz);
        public static byte[] ForMessageEventPress9_8Khz => getBytes(Resources.formessageeventpress9_8khz);
        public static byte[] ForZonePagingPress1_8Khz => getBytes(Resources.forzonepagingpress1_8khz);
        public static byte[] ForZoneGroupPagingPress2_8Khz => getBytes(Resources.forzonegrouppagingpress2_8khz);
        public static byte[] ToMonitorRoomPress4_8Khz => getBytes(Resources.tomonitoraroompress4_8khz);
        public static byte[] ToEmergencyMonitorRoomPress7_8Khz => getBytes(Resources.toemergencymonitoraroompress7_8khz);
        public static byte[] EnterAccessCode_8Khz => getBytes(Resources.enter_access_code_8khz);
        public static byte[] EnterZoneNumber_8Khz => getBytes(Resources.enter_zone_number_8khz);
        public static byte[] EnterRoomNumber_8Khz => getBytes(Resources.enterroomnumber_8khz);
        public static byte[] EnterEventCode_8Khz => getBytes(Resources.enter_event_code_8khz);
        public static byte[] EnterEntryCode_8Khz => getBytes(Resources.enter_entry_code_8khz);
        public static byte[] EnterActionId_8Khz => getBytes(Resources.enter_action_id_8khz);
        public static byte[] EnterZoneGroup_8Khz => getBytes(Resources.enter_zone_group_8khz);
        public static byte[] Ding_8Khz => getBytes(Resources.ding_8khz);
        public static byte[] EventInitiated_8Khz => getBytes(Resources.event_initiated_8khz);
        public static byte[] Goodbye_8Khz => getBytes(Resources.goodbye_8khz);
        public static byte[] ToInitiateEventPress3_8Khz => getBytes(Resources.toinitiateeventpress3_8khz);
        public static byte[] ForLivePagingPress2SecondAttempt_8Khz => getBytes(Resources.forlivepagingpress2secondattempt_8khz);
        public static byte[] InvalidEntry_8Khz => getBytes(Resources.invalid_entry_8khz);
        public static byte[] IncorrectPassword_8Khz => getBytes(Resources.incorrect_password_8khz);
        public static byte[] WaitingOnHost_8Khz => getBytes(Resources.waiting_on_host_8khz);
        public static byte[] CantStartAnnouncement_8Khz => getBytes(Resources.cannot_start_announcement_8khz);
        public static byte[] ErrorOccurred_8Khz => getBytes(Resources.error_occurred_8khz);
        public static byte[] EnterPassword_8Khz => getBytes(Resources.enter_password_8khz);


        /// <summary>
        /// The 16 kHz block lists the same 26 prompts in the same order as the 8 kHz block, so each
        /// pair can be compared line by line.
        /// </summary>
        public static byte[] Welcome_16Khz => getBytes(Resources.welcome_16khz);
        public static byte[] ForLivePagingPress2_16Khz => getBytes(Resources.forlivepagingpress2_16khz);
        public static byte[] ForIntercomPress1_16Khz => getBytes(Resources.forintercompress1_16khz);
        public static byte[] ForMessageEventPress9_16Khz => getBytes(Resources.formessageeventpress9_16khz);
        public static byte[] ForZonePagingPress1_16Khz => getBytes(Resources.forzonepagingpress1_16khz);
        public static byte[] ForZoneGroupPagingPress2_16Khz => getBytes(Resources.forzonegrouppagingpress2_16khz);
        public static byte[] ToMonitorRoomPress4_16Khz => getBytes(Resources.tomonitoraroompress4_16khz);
        public static byte[] ToEmergencyMonitorRoomPress7_16Khz => getBytes(Resources.toemergencymonitoraroompress7_16khz);
        public static byte[] EnterAccessCode_16Khz => getBytes(Resources.enter_access_code_16khz);
        public static byte[] EnterZoneNumber_16Khz => getBytes(Resources.enter_zone_number_16khz);
        public static byte[] EnterRoomNumber_16Khz => getBytes(Resources.enterroomnumber_16khz);
        public static byte[] EnterEventCode_16Khz => getBytes(Resources.enter_event_code_16khz);
        public static byte[] EnterEntryCode_16Khz => getBytes(Resources.enter_entry_code_16khz);
        public static byte[] EnterActionId_16Khz => getBytes(Resources.enter_action_id_16khz);
        public static byte[] EnterZoneGroup_16Khz => getBytes(Resources.enter_zone_group_16khz);
        public static byte[] Ding_16Khz => getBytes(Resources.ding_16khz);
        public static byte[] EventInitiated_16Khz => getBytes(Resources.event_initiated_16khz);
        public static byte[] Goodbye_16Khz => getBytes(Resources.goodbye_16khz);
        public static byte[] ToInitiateEventPress3_16Khz => getBytes(Resources.toinitiateeventpress3_16khz);
        public static byte[] ForLivePagingPress2SecondAttempt_16Khz => getBytes(Resources.forlivepagingpress2secondattempt_16khz);
        public static byte[] InvalidEntry_16Khz => getBytes(Resources.invalid_entry_16khz);
        public static byte[] IncorrectPassword_16Khz => getBytes(Resources.incorrect_password_16khz);
        public static byte[] WaitingOnHost_16Khz => getBytes(Resources.waiting_on_host_16khz);
        public static byte[] CantStartAnnouncement_16Khz => getBytes(Resources.cannot_start_announcement_16khz);
        public static byte[] ErrorOccurred_16Khz => getBytes(Resources.error_occurred_16khz);
        public static byte[] EnterPassword_16Khz => getBytes(Resources.enter_password_16khz);
        /// <summary>
        /// The remaining prompts are declared as 8 kHz/16 kHz pairs rather than placed in the two
        /// blocks above. A new prompt needs both variants, and each getter compiles only if its
        /// resource property exists.
        /// </summary>
        public static byte[] EnterZoneMap_8Khz => getBytes(Resources.enterzonemap_8khz);
        public static byte[] EnterZoneMap_16Khz => getBytes(Resources.enterzonemap_16khz);
        public static byte[] Silence_8Khz => getBytes(Resources.silence_8khz);
        public static byte[] Silence_16Khz => getBytes(Resources.silence_16khz);
        public static byte[] IntercomRequest_8Khz => getBytes(Resources.intercom_request_8khz);
        public static byte[] IntercomRequest_16Khz => getBytes(Resources.intercom_request_16khz);
        /// <summary>
        /// Copies a resource stream into an array sized by the stream's Length with a single Read,
        /// which relies on the stream starting at position zero so that one call fills the array.
        /// For example a 32,000-byte recording yields a 32,000-byte array. A null stream throws
        /// NullReferenceException at the Length access.
        /// </summary>
        private static byte[] getBytes(UnmanagedMemoryStream stream)
        {
            var output = new byte[stream.Length];
            // The count returned by Read is not used; an UnmanagedMemoryStream holds its data in
            // memory and copies every remaining byte up to the requested count in one call.
            stream.Read(output, 0, output.Length);
            return output;
        }

    }
}
