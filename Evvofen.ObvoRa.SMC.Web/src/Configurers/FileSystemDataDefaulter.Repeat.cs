/*
 * Seeds the telephone prompt folders with WAV data taken from the TelephonePrompts resources, at 8
 * kHz and 16 kHz, and copies each newly written file into a pushed folder under PATH_VACSROOT.
 * PlaceDefaultTelephonePrompts hands each resource, with its subdirectory and take number, to
 * PlaceTelephonePrompt, which writes it only if no file for that take exists yet. Files already on
 * disk are left alone and not pushed again, so the method can be rerun without overwriting prompts
 * that are present.
 */
using System;
using System.IO;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Resources;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Properties;

namespace Evvofen.ObvoRa.SMC.Web.Configurers {
    public class FileSystemDataDefaulter : IDataDefaulter {
        /// <summary>
        /// The target folder is PATH_MESSAGES, then TelephonePrompts_Directory, then subdirectory,
        /// and the take number is zero-padded to four digits, so take 9100 becomes TAKE9100.wav and
        /// take 7 would become TAKE0007.wav.
        /// </summary>
        private void PlaceTelephonePrompt(string subdirectory, int takeNumber, byte[] data) {
            try {
                string pathForBlank = Path.Combine(Settings.Default.PATH_MESSAGES,
                    Settings.Default.TelephonePrompts_Directory, subdirectory);

                if (!Directory.Exists(pathForBlank)) Directory.CreateDirectory(pathForBlank);
                pathForBlank = Path.Combine(pathForBlank, string.Format("TAKE{0:0000}.wav", takeNumber));

                // An existing file, whether an earlier default or one put there some other way, is
                // never overwritten, and in that case nothing is copied to the pushed folder
                // either.
                if (!File.Exists(pathForBlank)) {
                    File.WriteAllBytes(pathForBlank, data);

                    // The pushed name carries the folder path: for subdirectory 16khz and take
                    // 9404 it is 1_, the prompts directory name, an exclamation mark, 16khz, then
                    // _TAKE9404.wav, so files from both subdirectories can sit side by side in one
                    // flat folder.
                    string destFilename =
                        string.Format("1_{0}!{1}_TAKE{2:0000}.wav", Settings.Default.TelephonePrompts_Directory,
                            subdirectory, takeNumber);
                    string fullpath = Path.Combine(Settings.Default.PATH_VACSROOT, "pushed");

                    if (!Directory.Exists(fullpath)) Directory.CreateDirectory(fullpath);
                    destFilename = Path.Combine(fullpath, destFilename);
                    // Overwrite is true, so an older pushed copy with the same name is replaced by
                    // the freshly written file.
                    File.Copy(pathForBlank, destFilename, true);
                }
            } catch (Exception e) {
                // Failures are logged and swallowed per prompt, so one bad write does not stop the
                // remaining prompts and is never seen by the caller.
                Logger.Exception(e);
            }
        }

        #region << IDataDefaulter Implementation >>

        /// <summary>
        /// Places 29 prompts in each of the two subdirectories, 58 in all, and both lists use the
        /// same take numbers in the same order, so each take number names the same prompt at both
        /// rates.
        /// </summary>
        public GenericResponse PlaceDefaultTelephonePrompts() {
            try {
                // Each resource property is read before PlaceTelephonePrompt's own try block runs,
                // so an exception while loading a resource escapes to the catch below and skips
                // every later placement.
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

                // The 16 kHz list repeats the 8 kHz take numbers one for one but writes into the
                // 16khz subdirectory, so the two folders hold files with identical names.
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


                // Reached even when individual prompts failed, since PlaceTelephonePrompt absorbs
                // its own errors; success here only means every resource could be read and every
                // call returned.
                return GenericResponse.Succeed();
            } catch (Exception e) {
                Logger.Exception(e);
                return GenericResponse.Fail(e.Message);
            }
        }

        #endregion
    }
}
