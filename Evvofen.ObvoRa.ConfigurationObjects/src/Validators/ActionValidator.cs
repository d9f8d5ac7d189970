/*
 * Validates a configured action and returns the first rule it breaks as a ValidationResult, or
 * ValidationResult.Success if it breaks none. The static ValidateAction runs checks in a fixed
 * order and returns as soon as one fails. It first runs rules that depend on the parent: a
 * scheduled action or a device, including entry-code uniqueness and ranges. It then checks the
 * fields each ActionTypes value requires. Last come the take references and destination checks.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;

using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class ActionValidator
    {
        public static ValidationResult ValidateAction(VACSAction act)
        {
            // An action of type None passes without any other check, so none of its other fields
            // are read.
            if (act.Type == ActionTypes.None)
                return ValidationResult.Success;

            var parentSchedule = act.Parent as IScheduledAction;

            // Only a scheduled parent rejects a negative repeat interval; a null PlayCount counts
            // as "not set" and skips the interval rules entirely.
            if (parentSchedule != null)
            {
                if (act.PlayCount != null && act.PlayCount != 1)
                {
                    if (act.RepeatInterval == null)
                        return new ValidationResult(ApplicationStrings.ttNoRepeatInterval);
                    else if (act.RepeatInterval < 0)
                        return new ValidationResult(ApplicationStrings.ttRepeatIntervalPositive);
                }
            }

            var parentDevice = act.Parent as Device;

            // Logic devices, and devices of the LDX_SCADA_CLIENT_LDX type, need a logic state on
            // every action that is not None.
            if (parentDevice != null && (parentDevice.IsLogicDevice || parentDevice.Type == DeviceTypes.LDX_SCADA_CLIENT_LDX))
            {
                if (act.LogicState == null)
                    return new ValidationResult(ApplicationStrings.ttNoLogicState);
            }

            // This applies whatever the parent is: a PlayCount other than 1, such as 3, needs a
            // repeat interval, but only a scheduled parent also rejects a negative one.
            if (act.PlayCount != null && act.PlayCount != 1)
            {
                if (act.RepeatInterval == null)
                    return new ValidationResult(ApplicationStrings.ttNoRepeatInterval);
            }

            if (act.BlankingZG != null && act.ZoneGroups != null)
            {
                // The blanking zone group may not also be selected in any of the action's zone
                // group slots; empty slots (null SelectedItem) are ignored.
                if (act.ZoneGroups.TypedSlots.Any(zg => zg.SelectedItem != null && zg.SelectedItem == act.BlankingZG))
                    return new ValidationResult(ApplicationStrings.ttBlankingZoneGroupCannotBePresent);
            }

            if (parentDevice != null)
            {
                // Actions are told apart by ID, so the action is never compared with itself. For a
                // logic device the middle filter drops every action, so entry codes there may
                // repeat. On a non-logic device, two actions that both use entry code 5 fail.
                if (parentDevice.Actions.Where(otherAct => otherAct.ID != act.ID)
                    .Where(otherAct => !parentDevice.IsLogicDevice)
                    .Where(otherAct => otherAct.EntryCode == act.EntryCode)
                    .Any())

                    return new ValidationResult(ApplicationStrings.errDuplicateEntryCodes);
            }

            // A null parent makes the conditional access yield null, which is not VACS, so the
            // block is skipped; entry code 0 is also exempt.
            if (parentDevice?.Type == DeviceTypes.VACS && act.EntryCode != 0)
            {
                if ((act.DestinationType == ActionDestinationTypes.Abbreviated || 
                     act.DestinationType == ActionDestinationTypes.MicPage || 
                     act.DestinationType == ActionDestinationTypes.LiveMic) && 
                    act.CanChangeDestination)
                {
                    // These destination types, when the destination can be changed, need a code
                    // from 1701 to 1800 inclusive: 1700 fails, while 1701 and 1800 pass. Every
                    // other VACS action must fall inside one of VACS.EntryCodeRanges. The
                    // "EntryCode" member name ties the error to that property.
                    if (!(act.EntryCode >= 1701 && act.EntryCode <= 1800))
                        return new ValidationResult(ApplicationStrings.errBadEntryCode, new string[] { "EntryCode" });
                }
                else if (!VACS.EntryCodeRanges.Any(r => act.EntryCode >= r.EntryCodeStart && act.EntryCode <= r.EntryCodeEnd))
                    return new ValidationResult(ApplicationStrings.errBadEntryCode, new string[] { "EntryCode" });
            }

            // The start code must be strictly below the end code, so an equal pair such as 1701
            // and 1701 is rejected.
            if (act.EntryCode >= act.EndEntryCode)
                return new ValidationResult(ApplicationStrings.errBadEntryCodeRange, new string[] { "EntryCode" });

            // Each case checks only the fields its type needs; types not listed here get no
            // type-specific checks and go on to the shared checks below.
            switch (act.Type)
            {
                case ActionTypes.Email:
                    if (string.IsNullOrEmpty(act.EmailBody))
                        return new ValidationResult(ApplicationStrings.ttNoEmailBody);
                    
                    if (!act.EmailListIDs.Any())
                        return new ValidationResult(ApplicationStrings.ttNoEmailList);
                    
                    break;

                case ActionTypes.ExtAnnouncement: 
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    
                    break;

                case ActionTypes.Event:
                    // An event may be left unset when the action prompts for one instead.
                    if (act.Event == null && !act.PromptForEvent)
                        return new ValidationResult(ApplicationStrings.ttNoEvent);
                    
                    break;

                case ActionTypes.UPSLiveMicPlayback:
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    
                    break;

                case ActionTypes.SendVisualMessage:
                    if (act.AlertCategory == null)
                        return new ValidationResult(ApplicationStrings.ttNoVisualAlert);
                    
                    break;

                case ActionTypes.LiveMicPlayback:
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    
                    break;

                case ActionTypes.CustomLiveMicPlayback:
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    else if (act.AlternateMicNumber == null)
                        return new ValidationResult("Must provide an alternate source.");
                    
                    break;

                case ActionTypes.ACInnovationsGAILivePlayback:
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    else if (act.AlternateMicNumber == null)
                        return new ValidationResult("Must provide an alternate source.");
                    
                    break;

                case ActionTypes.GAILivePlayback:
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    
                    break;

                case ActionTypes.ACInnovationsGAIPlayback:
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    
                    break;

                case ActionTypes.GAIPlayback:
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    
                    break;

                case ActionTypes.PlayVacsFilesScheduled:
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    
                    break;

                case ActionTypes.PlayTakeSlot:
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    else if ((act.TakeIDs == null || act.TakeIDs.All(t => t == 0)) && string.IsNullOrEmpty(act.SignText) && act.AlertCategoryID == null && string.IsNullOrEmpty(act.EmailBody))
                        return new ValidationResult(ApplicationStrings.ttNoTakeList);
                    
                    break;

                case ActionTypes.RecordTakeSlot:
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    else if (act.RecordTakeID == null)
                        return new ValidationResult(ApplicationStrings.ttNoTake);
                    
                    break;

                case ActionTypes.StopAlarm:
                    // Either a stop action ID or a stop mic is enough.
                    if (act.StopActionID == null && act.StopMic == null)
                        return new ValidationResult(ApplicationStrings.ttNoStopEntryCode);
                    
                    break;

                case ActionTypes.TextToSpeech:
                    if (act.AnncClass == null)
                        return new ValidationResult(ApplicationStrings.ttNoAnnouncementClass);
                    else if (string.IsNullOrEmpty(act.TTSText))
                        return new ValidationResult(ApplicationStrings.ttNoTTSText);
                    else if (act.TTSGender == null || act.TTSLanguageCode == null)
                        return new ValidationResult(ApplicationStrings.ttNoTTSVoice);
                    else if (!act.ParentSystem.LocalSystem.TtsVoices.Any(a => a.Gender == act.TTSGender && a.LanguageCode == act.TTSLanguageCode))
                        return new ValidationResult(ApplicationStrings.ttNoTTSVoice);
                    
                    break;

                // FaultSend and ClearFault share the same two required fields, checked in order.
                case ActionTypes.FaultSend:
                case ActionTypes.ClearFault:
                    if (act.FaultNumber == null)
                        return new ValidationResult("Must provide a fault number");
                    else if (act.FaultType == null)
                        return new ValidationResult("Must provide a fault type");

                    break;
            }

            // Collects every non-zero take ID that has no matching entry in the parent system's
            // Takes. The query is lazy and runs at Any. If TakeIDs is null, takes is null and the
            // check passes.
            var takes = act.TakeIDs?.Where(t => t != 0)
                                    .Select(takeId => act.ParentSystem.Takes.FirstOrDefault(t => t.ID == takeId))
                                    .Where(take => take == null);

            // For example, TakeIDs {0, 12} with no take 12 in the system fails here, and the error
            // is tied to the TakeSlots member.
            if (takes?.Any() == true)
                return new ValidationResult("Invalid takes in list.  Please run Take Migrator Utility and restart SMC before proceeding.", new string[] { "TakeSlots" });

            // A destination type is required only when the action offers any to choose from.
            if (act.AvailableDestinationTypes.Any() && act.DestinationType == null)
                return new ValidationResult("Must provide Destination Type");

            // All is true on an empty list, so no zone numbers at all fails the same way as all
            // zeros.
            if (act.DestinationType == ActionDestinationTypes.Zone && act.ZoneNumbers.All(z => z == 0))
                return new ValidationResult("Must provide at least one zone");

            // An empty ZoneGroups collection, or one whose slots are all null, fails here.
            if (act.DestinationType == ActionDestinationTypes.ZoneGroup && act.ZoneGroups.All(z => z == null))
                return new ValidationResult("Must provide at least one zone group");

            return ValidationResult.Success;
        }
    }
}
