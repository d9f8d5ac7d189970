/*
 * Installs a fixed set of built-in telephone prompt recordings, stored as byte arrays in
 * resources, into one folder per sample rate under the configured messages path. It also copies
 * each newly written file into a "pushed" folder under a second configured root, using a flattened
 * name. PlaceDefaultTelephonePrompts calls the private helper once for each prompt at each rate.
 * The helper catches and logs its own exceptions, so a failure on one prompt does not stop the
 * others. Existing files are left untouched, so repeat calls only fill in prompts that are
 * missing.
 */
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Resources;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Properties; // Settings
using System;
using System.IO;

namespace Evvofen.ObvoRa.SMC.Web.Configurers
{
    /// <summary>
    /// Places the default telephone prompts on the file system.
    /// </summary>
    public class FileSystemDataDefaulter : IDataDefaulter
    {
        /// <summary>
        /// Writes a single telephone prompt and copies it to the pushed directory.
        /// </summary>
        /// <param name="subdirectory"></param>
        /// <param name="takeNumber"></param>
        /// <param name="data"></param>
        private void PlaceTelephonePrompt(string subdirectory, int takeNumber, byte[] data)
        {
            // Every exception thrown here is logged and swallowed rather than rethrown, so the
            // caller's try block never sees it and its prompt loop carries on.
            try
            {
                // create the directory, if it doesn't exist.
                string fullpath = Path.Combine(Settings.Default.PATH_MESSAGES, Settings.Default.TelephonePrompts_Directory, subdirectory);
                // The folder is built from the messages root, the prompt directory setting and the
                // rate subfolder, for example <messages>/<prompts>/8khz. CreateDirectory also
                // creates any missing parent folders.
                if (!Directory.Exists(fullpath))
                    Directory.CreateDirectory(fullpath);

                // write the file to the system
                fullpath = Path.Combine(fullpath, string.Format("TAKE{0:0000}.wav", takeNumber));
                // An existing TAKE file is never overwritten, so a prompt already on disk with the
                // same take number is kept. Because the copy into pushed sits inside this branch,
                // it only happens when the file is first written.
                if (!File.Exists(fullpath))
                {
                    File.WriteAllBytes(fullpath, data);
                    // The pushed name flattens the folder path into the file name. With take 9100
                    // in "8khz", the result is 1_<prompt directory>!8khz_TAKE9100.wav. The 0000
                    // format pads the number to four digits, so 42 would become TAKE0042.
                    string filename = string.Format("1_{0}!{1}_TAKE{2:0000}.wav", Settings.Default.TelephonePrompts_Directory, subdirectory, takeNumber);
                    string pushedpath = Path.Combine(Settings.Default.PATH_VACSROOT, "pushed");
                    if (!Directory.Exists(pushedpath))
                        Directory.CreateDirectory(pushedpath);
                    filename = Path.Combine(pushedpath, filename);
                    // Overwrite is true, so any copy already in pushed is replaced with the file
                    // just written.
                    File.Copy(fullpath, filename, true);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and the method returns normally, so the failure does not
                // reach PlaceDefaultTelephonePrompts.
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Places all default telephone prompts in both sample rates.
        /// </summary>
        public GenericResponse PlaceDefaultTelephonePrompts()
        {
            try
            {
                // Each resource property is read here, as a call argument, before the helper's own
                // try block starts. An exception raised while reading one would therefore reach
                // this method's catch and skip every remaining prompt.
                PlaceTelephonePrompt("8khz", 9100, TelephonePrompts.Welcome_8Khz);
                PlaceTelephonePrompt("8khz", 9101, TelephonePrompts.Goodbye_8Khz);
                PlaceTelephonePrompt("8khz", 9102, TelephonePrompts.Ding_8Khz);
                PlaceTelephonePrompt("8khz", 9103, TelephonePrompts.EventInitiated_8Khz);
                PlaceTelephonePrompt("8khz", 9104, TelephonePrompts.Silence_8Khz);
                PlaceTelephonePrompt("8khz", 9105, TelephonePrompts.IntercomRequest_8Khz);
                PlaceTelephonePrompt("8khz", 9200, TelephonePrompts.ForLivePagingPress2_8Khz);
                PlaceTelephonePrompt("8khz", 9201, TelephonePrompts.ForIntercomPress1_8Khz);
                PlaceTelephonePrompt("8khz", 9202, TelephonePrompts.ForMessageEventPress9_8Khz);
                PlaceTelephonePrompt("8khz", 9203, TelephonePrompts.ForZonePagingPress1_8Khz);
                PlaceTelephonePrompt("8khz", 9204, TelephonePrompts.ForZoneGroupPagingPress2_8Khz);
                PlaceTelephonePrompt("8khz", 9205, TelephonePrompts.ToMonitorRoomPress4_8Khz);
                PlaceTelephonePrompt("8khz", 9206, TelephonePrompts.ToEmergencyMonitorRoomPress7_8Khz);
                PlaceTelephonePrompt("8khz", 9207, TelephonePrompts.ToInitiateEventPress3_8Khz);
                PlaceTelephonePrompt("8khz", 9208, TelephonePrompts.ForLivePagingPress2SecondAttempt_8Khz);
                PlaceTelephonePrompt("8khz", 9300, TelephonePrompts.EnterAccessCode_8Khz);
                PlaceTelephonePrompt("8khz", 9301, TelephonePrompts.EnterZoneNumber_8Khz);
                PlaceTelephonePrompt("8khz", 9302, TelephonePrompts.EnterRoomNumber_8Khz);
                PlaceTelephonePrompt("8khz", 9303, TelephonePrompts.EnterEventCode_8Khz);
                PlaceTelephonePrompt("8khz", 9304, TelephonePrompts.EnterEntryCode_8Khz);
                PlaceTelephonePrompt("8khz", 9305, TelephonePrompts.EnterActionId_8Khz);
                PlaceTelephonePrompt("8khz", 9306, TelephonePrompts.EnterZoneGroup_8Khz);
                PlaceTelephonePrompt("8khz", 9307, TelephonePrompts.EnterZoneMap_8Khz);
                PlaceTelephonePrompt("8khz", 9308, TelephonePrompts.EnterPassword_8Khz);
                PlaceTelephonePrompt("8khz", 9400, TelephonePrompts.InvalidEntry_8Khz);
                PlaceTelephonePrompt("8khz", 9401, TelephonePrompts.IncorrectPassword_8Khz);
                PlaceTelephonePrompt("8khz", 9402, TelephonePrompts.WaitingOnHost_8Khz);
                PlaceTelephonePrompt("8khz", 9403, TelephonePrompts.CantStartAnnouncement_8Khz);
                PlaceTelephonePrompt("8khz", 9404, TelephonePrompts.ErrorOccurred_8Khz);

                // The 16khz set reuses the same take numbers as the 8khz set, so a take number
                // names the same prompt at both rates and only the subfolder tells them apart.
                PlaceTelephonePrompt("16khz", 9100, TelephonePrompts.Welcome_16Khz);
                PlaceTelephonePrompt("16khz", 9101, TelephonePrompts.Goodbye_16Khz);
                PlaceTelephonePrompt("16khz", 9102, TelephonePrompts.Ding_16Khz);
                PlaceTelephonePrompt("16khz", 9103, TelephonePrompts.EventInitiated_16Khz);
                PlaceTelephonePrompt("16khz", 9104, TelephonePrompts.Silence_16Khz);
                PlaceTelephonePrompt("16khz", 9105, TelephonePrompts.IntercomRequest_16Khz);
                PlaceTelephonePrompt("16khz", 9200, TelephonePrompts.ForLivePagingPress2_16Khz);
                PlaceTelephonePrompt("16khz", 9201, TelephonePrompts.ForIntercomPress1_16Khz);
                PlaceTelephonePrompt("16khz", 9202, TelephonePrompts.ForMessageEventPress9_16Khz);
                PlaceTelephonePrompt("16khz", 9203, TelephonePrompts.ForZonePagingPress1_16Khz);
                PlaceTelephonePrompt("16khz", 9204, TelephonePrompts.ForZoneGroupPagingPress2_16Khz);
                PlaceTelephonePrompt("16khz", 9205, TelephonePrompts.ToMonitorRoomPress4_16Khz);
                PlaceTelephonePrompt("16khz", 9206, TelephonePrompts.ToEmergencyMonitorRoomPress7_16Khz);
                PlaceTelephonePrompt("16khz", 9207, TelephonePrompts.ToInitiateEventPress3_16Khz);
                PlaceTelephonePrompt("16khz", 9208, TelephonePrompts.ForLivePagingPress2SecondAttempt_16Khz);
                PlaceTelephonePrompt("16khz", 9300, TelephonePrompts.EnterAccessCode_16Khz);
                PlaceTelephonePrompt("16khz", 9301, TelephonePrompts.EnterZoneNumber_16Khz);
                PlaceTelephonePrompt("16khz", 9302, TelephonePrompts.EnterRoomNumber_16Khz);
                PlaceTelephonePrompt("16khz", 9303, TelephonePrompts.EnterEventCode_16Khz);
                PlaceTelephonePrompt("16khz", 9304, TelephonePrompts.EnterEntryCode_16Khz);
                PlaceTelephonePrompt("16khz", 9305, TelephonePrompts.EnterActionId_16Khz);
                PlaceTelephonePrompt("16khz", 9306, TelephonePrompts.EnterZoneGroup_16Khz);
                PlaceTelephonePrompt("16khz", 9307, TelephonePrompts.EnterZoneMap_16Khz);
                PlaceTelephonePrompt("16khz", 9308, TelephonePrompts.EnterPassword_16Khz);
                PlaceTelephonePrompt("16khz", 9400, TelephonePrompts.InvalidEntry_16Khz);
                PlaceTelephonePrompt("16khz", 9401, TelephonePrompts.IncorrectPassword_16Khz);
                PlaceTelephonePrompt("16khz", 9402, TelephonePrompts.WaitingOnHost_16Khz);
                PlaceTelephonePrompt("16khz", 9403, TelephonePrompts.CantStartAnnouncement_16Khz);
                PlaceTelephonePrompt("16khz", 9404, TelephonePrompts.ErrorOccurred_16Khz);

                // Success is returned even when individual prompts failed, because the helper logs
                // those failures and does not report them back.
                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                // This catch handles only exceptions raised outside the helper's try block, such
                // as an exception while reading a resource argument. Any prompts written before
                // that point stay on disk.
                Logger.Exception(ex);
                // Only the exception message goes back to the caller; the full exception is kept
                // in the log.
                return GenericResponse.Fail(ex.Message);
            }
        }
    }
}
