/*
 * Removes references that point at deleted configuration items, and rebuilds the mic password list
 * from a model. CleanupReferences works through the VACS's own collections in a fixed sequence.
 * First it prunes actions held by the default devices. Next it gathers actions whose takes or
 * tone, chime or paging sources are gone, and removes them together. Then it trims zone numbers,
 * zone group IDs, zone presets, take IDs and chime references that no longer match. Dropping
 * actions whose takes are all gone comes before take IDs are trimmed, so such an action is removed
 * rather than left with an empty take list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public partial class VACS : EvvofenViewModelBase, IVacs, IToneTemplateOwner, IActionOwner, IModelParser<Vacs>
    {
        /// <summary>
        /// Edits the collections in place and returns nothing. Each step reads the state left by
        /// the steps before it, so reordering them changes which actions survive.
        /// </summary>
        public void CleanupReferences()
        {
            // The defaults with IDs 17000, 17004 and 17006 hold the template-bound actions.
            if (DefaultDeviceList != null && DefaultDeviceList.Any(dev => dev.ID == 17004) && DefaultDeviceList.Any(dev => dev.ID == 17006))
            {
                // An action stays while some template button is bound to it.
                List<IDevice> defaultDevice = DefaultDeviceList.Where(dev => dev.ID == 17000).ToList();

                // Collects every action button on every page of every touch mic template, so an
                // action counts as bound if any template uses it.
                var touchMicTemplateObjects = TouchMicTemplates
                    .SelectMany(temp => temp.Pages).SelectMany(page => page.Objects).OfType<IActionButton>().ToList();

                // The guard above does not check for 17000; if no such device exists, this loop
                // simply does nothing.
                foreach (IActionOwner owner in defaultDevice.OfType<IActionOwner>())
                {
                    // The filtered actions are materialised before RemoveAction runs, so removing
                    // them does not disturb the sequence being walked.
                    List<VACSAction> actions =
                        owner.Actions.ToList().Where(act => !touchMicTemplateObjects.Any(obj => obj.ButtonAction == act)).
                            ToList();
                    foreach (VACSAction action in actions)
                        owner.RemoveAction(action);
                }

                // Cleanup Presets from zoneSelectorAction on Default device.
                IActionOwner zoneSelectorActionOwner = (IActionOwner)DefaultDeviceList.Single(dev => dev.ID == 17004);
                // An action on this owner is removed only when none of its zone numbers names a
                // zone that still exists.
                List<int> existingZones = DeviceList.OfType<IZoneOwner>().SelectMany(zoneOwner => zoneOwner.Zones).Select(zone => zone.ZoneNumber).ToList();
                // Example: with existing zones {9}, an action with zones {4, 9} is kept, {4} is
                // removed, and an empty zone list is kept because of the Count check.
                List<VACSAction> zoneSelectorActions =
                    zoneSelectorActionOwner.Actions.ToList().Where(act => act.ZoneNumbers.Count > 0 && act.ZoneNumbers.All(num => !existingZones.Contains(num))).ToList();
                foreach (VACSAction action in zoneSelectorActions)
                    zoneSelectorActionOwner.RemoveAction(action);

                // The Any check above guarantees at least one match; a second device with ID 17006
                // would make Single throw.
                IActionOwner presetActionOwner = (IActionOwner)DefaultDeviceList.Single(dev => dev.ID == 17006);

                // Preset actions may be bound to a button of any template.
                var actionPresetObjects =
                    TouchMicTemplates.SelectMany(temp => temp.Pages)
                        .SelectMany(page => page.Objects).OfType<IActionButton>().ToList();


                // Uses the same rule as the 17000 devices: any preset action not referenced by a
                // button's ButtonAction is removed.
                List<VACSAction> presetActions =
                    presetActionOwner.Actions.ToList().Where(
                        act => !actionPresetObjects.Any(obj => obj.ButtonAction == act)).ToList();

                foreach (VACSAction action in presetActions)
                    presetActionOwner.RemoveAction(action);
            }

            // An action is dropped only when none of its take IDs exists. Example: with takes {5,
            // 7}, TakeIDs {3, 5} is kept here and later trimmed to {5}. TakeIDs {3} is removed,
            // and an empty TakeIDs list is never removed here.
            List<VACSAction> actionsToRemove = ActionList.Where(act => act.TakeIDs.Any() && !Takes.Any(take => act.TakeIDs.Contains(take.Take.Value))).ToList();

            // Tone Sources, Chime Sources and Paging sources (not allowed to have None). Only
            // devices that are tone generators are taken, so a device of these types without
            // source settings is not cast.
            foreach (IVacsToneGenerator gen in
                      DeviceList.OfType<IVacsToneGenerator>().Where(
                         dev => dev.Type == DeviceTypes.RadioTransmitter || dev.Type == DeviceTypes.Phone || dev.Type == DeviceTypes.ConsolePaging))
            {
                // Tone Source (Not allowed to have None)
                if (gen.ToneSourceID == null || 
                    (gen.ToneSourceID != 0 && ActionList.All(act => act.ID != gen.ToneSourceID)))
                {
                    // A source ID of 0 passes this check; only null, or a non-zero ID matching no
                    // action, triggers removal of every action of this generator's type. If
                    // several generators fail, the same actions are added again, so the list can
                    // hold duplicates.
                    if (gen.Type == DeviceTypes.RadioTransmitter)
                        actionsToRemove.AddRange(ActionList.Where(act => act.ActionType == 8));
                    else if (gen.Type == DeviceTypes.Phone)
                        actionsToRemove.AddRange(ActionList.Where(act => act.ActionType == 21));
                    else
                        actionsToRemove.AddRange(ActionList.Where(act => act.ActionType == 42 && act.AutoPlayTone)); // Console paging
                }

                // Chime sources are checked only for radio transmitters and paging sources only
                // for console paging. Phones have just the tone source check above.
                if (gen.Type == DeviceTypes.RadioTransmitter)
                {
                    // Chime Source (Not allowed to have None)
                    if (gen.ChimeSourceID == null || (gen.ChimeSourceID != 0 && ActionList.All(act => act.ID != gen.ChimeSourceID)))
                        actionsToRemove.AddRange(ActionList.Where(act => act.ActionType == 9));
                }
                else if (gen.Type == DeviceTypes.ConsolePaging)
                {
                    // Paging Source (Not allowed to have None).
                    if (gen.PagingSourceID == null || 
                        (gen.PagingSourceID != 0 && ActionList.All(act => act.ID != gen.PagingSourceID)))
                        actionsToRemove.AddRange(ActionList.Where(act => act.ActionType == 42 && !act.AutoPlayTone));
                }
            }

            // Chime slots whose chime is gone are reset to 0 (None) here; the action itself is kept.
            foreach (VACSAction chimeAction in ActionList.Where(act => act.ChimeSlot != null && !Chimes.Any(chime => chime.Take.Value == act.ChimeSlot.ItemID)))
                chimeAction.ChimeSlot.ItemID = 0;

            // Removal waits until all generators are checked, because each source check looks its
            // ID up in ActionList. Removing earlier could change the result for later generators.
            foreach (VACSAction action in actionsToRemove)
            {
                ActionList.Remove(action);
            }

            // Zone numbers are gathered after the action removals, from every zone owner. Distinct
            // keeps each number once even if several owners share it.
            List<int> zoneIds = DeviceList == null ? null : DeviceList.OfType<IZoneOwner>().SelectMany(zoneOwner => zoneOwner.Zones).Select(zone => zone.ZoneNumber).Distinct().ToList();

            List<ushort> zoneGroupIds = ZoneGroups == null ? null : ZoneGroups.Select(zg => zg.ID).ToList();

            if (ActionList != null)
            {
                foreach (VACSAction action in ActionList.Where(act => act.ZoneNumbers != null))
                {
                    // A copy is iterated because numbers are removed from action.ZoneNumbers
                    // inside the loop.
                    List<int> zoneNumbers = action.ZoneNumbers.ToList();
                    foreach (int zoneNumber in zoneNumbers.Where(num => !zoneIds.Contains(num)))
                        action.ZoneNumbers.Remove(zoneNumber);
                }
            }

            if (ZoneGroups != null)
            {
                foreach (IZoneGroup zoneGroup in ZoneGroups)
                {
                    List<int> zoneNumbers = zoneGroup.ZoneNumbers.ToList();
                    foreach (int zoneNumber in zoneNumbers.Where(num => !zoneIds.Contains(num)))
                        zoneGroup.ZoneNumbers.Remove(zoneNumber);
                }
            }

            if (zoneGroupIds != null)
            {
                if (TouchMicTemplates != null)
                {
                    foreach (IPickerMicTemplatePage page in TouchMicTemplates.SelectMany(t => t.Pages))
                    {
                        foreach (ZoneGroupPicker zoneGroupPicker in page.Objects.OfType<ZoneGroupPicker>())
                        {
                            // The picker's ObjectIDs are copied first for the same reason. Only
                            // IDs that match no zone group left in ZoneGroups are removed.
                            foreach (ushort zoneGroupId in zoneGroupPicker.ObjectIDs.ToList().Where(id => !zoneGroupIds.Contains(id)))
                                zoneGroupPicker.ObjectIDs.Remove(zoneGroupId);
                        }
                    }
                }
            }

            if (ActionList != null && DeviceList != null)
            {
                // Each action is paired with its device by DeviceID. An action is removed only if
                // that device is a paging device and no preset ID equals the action's ZonePreset.
                // A paging device with no presets removes all its actions, because All is true on
                // an empty list. A missing or non-paging device keeps the action, and duplicate
                // device IDs make SingleOrDefault throw.
                foreach (VACSAction action in ActionList.ToList().Select(act => new { act = act, Dev = DeviceList.SingleOrDefault(dev => dev.ID == act.DeviceID) }).Where(
                    anony => anony.Dev is IPagingDevice && ((IPagingDevice)anony.Dev).ZonePresets.Select(preset => preset.ID).All(id => id != anony.act.ZonePreset))
                    .Select(anony => anony.act))
                {
                    ActionList.Remove(action);
                }
            }

            if (Takes != null && Chimes != null)
            {
                // Take and chime IDs are compared by each entry's Take.Value. This whole block
                // runs only when both collections exist.
                List<int> takeIds = Takes.Select(take => take.Take.Value).Distinct().ToList();
                List<int> chimeIds = Chimes.Select(take => take.Take.Value).Distinct().ToList();

                // Remove any TakeIDs that are not in list
                if (ActionList != null)
                {
                    foreach (VACSAction action in ActionList)
                    {
                        if (action.TakeIDs != null)
                        {
                            // The IDs to delete are listed first so TakeIDs can be changed while
                            // they are removed.
                            foreach (int takeToDelete in action.TakeIDs.Where(id => !takeIds.Contains(id)).ToList())
                                action.TakeIDs.Remove(takeToDelete);
                        }

                        if (action.ChimeSlot != null && !chimeIds.Contains(action.ChimeSlot.ItemID))
                            action.ChimeSlot.ItemID = 0;
                                // Cannot be null so go with None if we cannot find in list.
                    }
                }

                if (ToneScheduleDays != null)
                {
                    // Tone events hold a chime object and are cleared to null, while tone changes
                    // and tones below hold a nullable chime ID that is cleared the same way.
                    foreach (IToneEvent toneEvent in ToneScheduleDays.Where(day => day.ToneEvents != null).SelectMany(day => day.ToneEvents))
                    {
                        if (toneEvent.Chime != null && !chimeIds.Contains(toneEvent.Chime.ID))
                            toneEvent.Chime = null;
                    }

                    foreach (IToneChange toneChange in
                        ToneScheduleDays.Where(day => day.DayTemplates != null).SelectMany(day => day.DayTemplates)
                            .Where(temp => temp.ToneChanges != null).SelectMany(temp => temp.ToneChanges))
                    {
                        if (toneChange.ChimeID != null && !chimeIds.Contains(toneChange.ChimeID.Value))
                            toneChange.ChimeID = null;
                    }
                }

                if (ToneScheduleTemplates != null)
                {
                    foreach (ITone tone in ToneScheduleTemplates.Where(t => t.Tones != null).SelectMany(t => t.Tones))
                    {
                        if (tone.ChimeID != null && !chimeIds.Contains(tone.ChimeID.Value))
                            tone.ChimeID = null;
                    }
                }


            }
        }

        /// <summary>
        /// Replaces MicPasswordList with a freshly parsed list. When the model has no passwords
        /// (null), the current list is left unchanged.
        /// </summary>
        public void ParseMicPasswordsModel(Vacs model)
        {
            if (model.MicPasswords != null)
            {
                List<IMicPassword> items = new List<IMicPassword>();
                foreach (var micPassword in model.MicPasswords)
                {
                    // Each password is built with this VACS as its constructor argument before it
                    // parses its part of the model.
                    MicPassword newPassword = new MicPassword(this);
                    newPassword.ParseModel(micPassword);
                    items.Add(newPassword);
                }

                // The whole list is assigned at once; an empty model list gives an empty
                // MicPasswordList.
                MicPasswordList = items;
            }
        }
    }
}
