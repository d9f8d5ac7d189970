/*
 * Builds the VACS viewmodel graph from a deserialized Model.Vacs, then handles the editor commands
 * that add and remove scheduled actions, user groups and mic passwords, and reacts to device list
 * changes. ParseModel runs in a fixed order. It turns off Device.RefreshActionList, replaces each
 * viewmodel collection whose model counterpart is present, and relinks every action to its owner
 * (device, default device, event, global action or scheduled action). It then invalidates output
 * zones and rebuilds each device's action data before turning the flag back on. The remove
 * commands act on the CurrentlySelected* properties and wait on a polled confirmation dialog
 * before deleting anything.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using ImageTools;
using EntityDeletionHelper = Evvofen.ObvoRa.ConfigurationObjects.Helpers.EntityDeletionHelper;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// Contains all of the details about a VACS, or configuration file.  That is, the below are virtually all of the
    /// views from the System Configuration RTF file.
    /// </summary>
    public partial class VACS : EvvofenViewModelBase, IVacs
    {
        #region Model Parsing

        /// <summary>
        /// Parses an object model to create another object model.  We don't do this in constructors anymore, because the
        /// creation of a viewmodel can happen in the course of binding.  Making a VM does not mean we want to construct
        /// a whole other model.  That's a second
        /// step taken by the application.
        /// </summary>
        /// <param name="model">The object model to parse to our views.</param>
        public void ParseModel(Model.Vacs model)
        {
            // The static flag stays false for the whole parse and is set back to true only at the
            // last line, after every collection is loaded and every device has rebuilt its action
            // data.
            Device.RefreshActionList = false;
            // The current Uid is overwritten only when the file carries one; otherwise the value
            // already on this viewmodel is kept.
            if (model.UId.HasValue) Uid = model.UId.Value;
            // Every section follows the same rule: a null model collection leaves the existing
            // viewmodel list untouched. An empty one replaces it with an empty list. So a file
            // with no Actions element keeps the old ActionList, while an empty Actions element
            // clears it.
            if (model.Actions != null)
            {
                List<VACSAction> newActionList = new List<VACSAction>();
                foreach (VacsAction va in model.Actions)
                {
                    VACSAction newAction = new VACSAction(this);
                    newAction.ParseModel(va);
                    newActionList.Add(newAction);
                }
                // The relinking loop near the end of this method walks this list, so parent links
                // are set only for actions that belong to it.
                ActionList = newActionList;
            }
            if (model.AlertImageCategories != null)
            {
                List<IAlertImageCategory> newAlertList = new List<IAlertImageCategory>();
                foreach (Model.AlertImageCategory aic in model.AlertImageCategories)
                {
                    var newViewModel = new AlertImageCategory(this);
                    newViewModel.ParseModel(aic);
                    newAlertList.Add(newViewModel);
                }
                AlertImageCategories = newAlertList;
            }
            if (model.AlertImages != null)
            {
                var newAlertList = new List<IAlertImage>();
                foreach (var ai in model.AlertImages)
                {
                    var newViewModel = new AlertImage(this);
                    newViewModel.ParseModel(ai);
                    newAlertList.Add(newViewModel);
                }
                AlertImages = newAlertList;
            }
            if (model.AnnouncementClasses != null)
            {
                List<IAnnouncementClass> newAnnouncementClasses = new List<IAnnouncementClass>();
                foreach (Model.AnnouncementClass ac in model.AnnouncementClasses)
                {
                    AnnouncementClass acObj = new AnnouncementClass(this);
                    acObj.ParseModel(ac);
                    newAnnouncementClasses.Add(acObj);
                }
                AnnouncementClasses = newAnnouncementClasses;
            }
            if (model.Chimes != null)
            {
                List<IVacsTake> vacsChimes = new List<IVacsTake>();
                foreach (VacsTake vt in model.Chimes)
                {
                    // Chimes, Takes and TelephonePrompts are all parsed from the same VacsTake
                    // model type. The TakeTypes value passed here (Chime, File or
                    // LegendTelephonePrompt) is the only thing that tells them apart.
                    VACSTake newChime = new VACSTake(this, TakeTypes.Chime);
                    newChime.ParseModel(vt);
                    vacsChimes.Add(newChime);
                }
                Chimes = vacsChimes;
            }
            if (model.Controllers != null)
            {
                // Each model controller is mapped through CreateController, keeping file order,
                // and the whole list is replaced in one assignment.
                var cons = model.Controllers.Select(CreateController).ToList();
                Controllers = cons;
            }
            if (model.DayNightSchedule != null)
            {
                var newDNSchedule = new List<DayNightEntry>();
                // Entries are sorted by WeekDay before parsing, so the collection is in weekday
                // order whatever order the file uses. OrderBy is stable, so two entries for the
                // same day keep their file order.
                foreach (var dne in model.DayNightSchedule.OrderBy(x => x.WeekDay).ToList())
                {
                    DayNightEntry newEntry = new DayNightEntry();
                    newEntry.ParseModel(dne);
                    newDNSchedule.Add(newEntry);
                }
                // Unlike the other sections, the schedule is wrapped in an ObservableCollection,
                // so later adds and removes raise collection notifications.
                DayNightSchedule = new ObservableCollection<DayNightEntry>(newDNSchedule);
            }
            // These TTS defaults are copied whether or not the file set them, so any model default
            // overwrites the current static values.
            TTSVoice.DefaultSpeed = model.DefaultTTSSpeed;
            TTSVoice.DefaultBitRate = model.DefaultTTSBitRate;
            TTSVoice.DefaultGender = model.DefaultTTSGender;
            TTSVoice.DefaultSampleRate = model.DefaultTTSSampleRate;
            TTSVoice.DefaultVolume = model.DefaultTTSVolume;
            if (model.Devices != null)
            {
                List<IDevice> devList = new List<IDevice>();
                foreach (Model.Devices.Device dev in model.Devices)
                {
                    Device newDevice = new Device(this);
                    newDevice.ParseModel(dev);
                    // Need to check that this device is compatible with the session.  Currently we can only do
                    // dante and cobranet systems in a given VACS file.  Skip and warn otherwise.
                    if (SoundcardType == SoundcardTypes.Dante || SoundcardType == SoundcardTypes.DanteCobranet)
                    {
                        // The check uses SoundcardType, which this method does not set, so it must
                        // hold the session's soundcard type before ParseModel runs. A device with
                        // no Type is tested with the enum's default value. A device is kept if it
                        // is either a Dante type or an IP-only type.
                        if (!Device.DanteDeviceTypes.Contains(newDevice.Type.GetValueOrDefault()) && !Device.IPOnlyDeviceTypes.Contains(newDevice.Type.GetValueOrDefault()))
                        {
                            Messages.SendError("Device <" + newDevice.DisplayString + "> is not a valid device type.  Skipping.");
                            continue;
                        }
                    }
                    if (SoundcardType == SoundcardTypes.Cobranet || SoundcardType == SoundcardTypes.CobranetRedundant)
                    {
                        // Same test for Cobranet sessions. For any soundcard type other than the
                        // four checked here, every device is kept without filtering.
                        if (!Device.CobranetDeviceTypes.Contains(newDevice.Type.GetValueOrDefault()) && !Device.IPOnlyDeviceTypes.Contains(newDevice.Type.GetValueOrDefault()))
                        {
                            Messages.SendError("Device <" + newDevice.DisplayString + "> is not a valid device type.  Skipping.");
                            continue;
                        }
                    }
                    // A skipped device never reaches DeviceList, so any action whose DeviceID
                    // points to it finds no parent in the relinking step below.
                    devList.Add(newDevice);
                }
                DeviceList = devList;
            }
            if (model.EmailLists != null)
            {
                var newEmailList = new List<IEmailList>();
                foreach (var v in model.EmailLists)
                {
                    var newViewModel = new EmailList(this);
                    newViewModel.ParseModel(v);
                    newEmailList.Add(newViewModel);
                }
                EmailLists = newEmailList;
            }
            if (model.Events != null)
            {
                List<IEvent> newEvents = new List<IEvent>();
                foreach (Model.Event e in model.Events)
                {
                    Event newEvent = new Event(this);
                    newEvent.ParseModel(e);
                    newEvents.Add(newEvent);
                }
                Events = newEvents;
            }
            if (model.GlobalActions != null)
            {
                List<IGlobalAction> newGlobalActions = new List<IGlobalAction>();
                foreach (Model.GlobalAction ga in model.GlobalActions)
                {
                    GlobalAction newAction = new GlobalAction(this);
                    newAction.ParseModel(ga);
                    newGlobalActions.Add(newAction);
                }
                GlobalActions = newGlobalActions;
            }
            if (model.Languages != null)
            {
                List<ILanguageEntry> newLanguages = new List<ILanguageEntry>();
                foreach (Model.LanguageEntry le in model.Languages)
                {
                    LanguageEntry newLanguage = new LanguageEntry();
                    newLanguage.ParseModel(le);
                    newLanguages.Add(newLanguage);
                }
                Languages = newLanguages;
            }
            if (model.Mic528Templates != null)
            {
                List<IMic528Template> temps = new List<IMic528Template>();
                foreach (Model.MicTemplates.Mic528Template mt in model.Mic528Templates)
                {
                    Mic528Template newTemplate = new Mic528Template(this);
                    newTemplate.ParseModel(mt);
                    temps.Add(newTemplate);
                }
                MicTemplates528 = temps;
            }
            if (model.TouchMicTemplates != null)
            {
                List<ITouchMicTemplate> temps = new List<ITouchMicTemplate>();
                foreach (Model.MicTemplates.TouchMicTemplate mt in model.TouchMicTemplates)
                {
                    TouchMicTemplate newTemplate = new TouchMicTemplate(this);
                    newTemplate.ParseModel(mt);
                    temps.Add(newTemplate);
                }
                TouchMicTemplates = temps;
            }
            if (model.MicPasswords != null)
            {
                // Unlike most sections, an empty password list does not replace the existing one.
                // Only a non-empty list does.
                if (model.MicPasswords.Any())
                {
                    List<IMicPassword> passwords = new List<IMicPassword>();
                    foreach (Model.MicPassword mp in model.MicPasswords)
                    {
                        MicPassword newMicPassword = new MicPassword(this);
                        newMicPassword.ParseModel(mp);
                        passwords.Add(newMicPassword);
                    }
                    MicPasswordList = passwords;
                }
            }
            if (model.SipConfiguration != null)
            {
                // The SIP configuration is a single object, so it is replaced outright rather than
                // rebuilt as a list.
                Telephone.Trunks.SipConfiguration newSip = new Telephone.Trunks.SipConfiguration(this);
                newSip.ParseModel(model.SipConfiguration);
                SipConfiguration = newSip;
            }
            if (model.ScheduledActions != null)
            {
                List<IScheduledAction> newScheduledActions = new List<IScheduledAction>();
                foreach (Model.ScheduledAction a in model.ScheduledActions)
                {
                    ScheduledAction newScheduledAction = new ScheduledAction(this);
                    newScheduledAction.ParseModel(a);
                    newScheduledActions.Add(newScheduledAction);
                }
                ScheduledActions = newScheduledActions;
            }
            if (model.Takes != null)
            {
                List<IVacsTake> newTakes = new List<IVacsTake>();
                foreach (VacsTake vt in model.Takes)
                {
                    VACSTake newTake = new VACSTake(this, TakeTypes.File);
                    newTake.ParseModel(vt);
                    newTakes.Add(newTake);
                }
                Takes = newTakes;
            }
            if (model.TelephonePrompts != null)
            {
                List<IVacsTake> newLTKs = new List<IVacsTake>();
                foreach (VacsTake vt in model.TelephonePrompts)
                {
                    VACSTake newLTK = new VACSTake(this, TakeTypes.LegendTelephonePrompt);
                    newLTK.ParseModel(vt);
                    newLTKs.Add(newLTK);
                }
                TelephonePrompts = newLTKs;
            }
            if (model.TelephoneTemplates != null)
            {
                List<ITelephoneTemplate> temps = new List<ITelephoneTemplate>();
                foreach (Model.TelephoneTemplate tt in model.TelephoneTemplates)
                {
                    Telephone.Templates.TelephoneTemplate newTemplate = new Telephone.Templates.TelephoneTemplate(this);
                    newTemplate.ParseModel(tt);
                    temps.Add(newTemplate);
                }
                TelephoneTemplates = temps;
            }
            if (model.UserGroups != null)
            {
                if (model.UserGroups.Any())
                {
                    List<IUserGroup> ugs = new List<IUserGroup>();
                    foreach (Model.UserGroup ug in model.UserGroups)
                    {
                        UserGroup newUserGroup = new UserGroup(this);
                        newUserGroup.ParseModel(ug);
                        ugs.Add(newUserGroup);
                    }
                    GroupList = ugs;
                }
            }
            if (model.ZoneGroups != null)
            {
                List<IZoneGroup> newGroups = new List<IZoneGroup>();
                foreach (Model.ZoneGroup zg in model.ZoneGroups)
                {
                    ZoneGroup newGroup = new ZoneGroup(this);
                    newGroup.ParseModel(zg);
                    newGroups.Add(newGroup);
                }
                ZoneGroups = newGroups;
            }                       
            // We need to recreate the tree now.  In the case of an action having a device as a parent, we need to find
            // that device and make the correct association.
            foreach (VACSAction listAction in ActionList)
            {
                var act = listAction;
                // An action with a DeviceID is attached only to a device in DeviceList with that
                // ID that also implements IActionOwner. If no such device exists, the action keeps
                // its current parent. The continue still skips the InputType check below, so a
                // DeviceID always takes precedence over an InputType.
                if (act.DeviceID != null)
                {
                    var a = DeviceList.FirstOrDefault(d => d.ID == act.DeviceID) as IActionOwner;
                    if (!((a == null)))
                    {
                        act.SetParent(a);
                    }
                    continue;
                }

                // An action with no DeviceID but with an InputType goes to the first default
                // device of that type. For example, an InputType matching two default devices
                // attaches to the one listed first.
                if (act.InputType != null)
                {
                    var a = DefaultDeviceList.FirstOrDefault(d => d.Type.GetValueOrDefault() == act.InputType) as IActionOwner;
                    if (a != null) act.SetParent(a);
                }
            }
            // Event actions are reparented to their event unless they already point to it. Events
            // is walked even when the file had no Events section, in which case the existing
            // events are relinked.
            foreach (IEvent iev in Events)
            {
                if (!(iev.Actions == null))
                {
                    foreach (VACSAction eventAction in iev.Actions)
                    {
                        var act = eventAction;
                        if (!object.ReferenceEquals(act.Parent, iev)) act.SetParent(iev);
                    }
                }
            }
            foreach (IGlobalAction ga in GlobalActions)
            {
                // Global actions with no owned action are skipped by the null-conditional call.
                ga.OwnedAction?.SetParent(ga);
            }
            foreach (IScheduledAction sa in ScheduledActions)
            {
                if (sa.Action != null)
                {
                    // The ReferenceEquals test avoids calling SetParent when the scheduled action
                    // already owns its action.
                    if (!(object.ReferenceEquals(sa.Action.Parent, sa)))
                        sa.Action.SetParent(sa);
                }
            }
            // Only devices whose IsOutputDevice is exactly true have their zones invalidated. Null
            // and false are both excluded.
            foreach (IDevice dev in DeviceList.Where(x => x.IsOutputDevice == true))
            {
                dev.InvalidateZones();
            }




            // These steps run after every action has been given its parent above, and always in
            // this order: reset, slots, list, effective actions. OfType skips any IDevice in
            // DeviceList that is not a Device.
            foreach (var device in DeviceList.OfType<Device>())
            {
                device.ResetActionStatus();
                device.BuildActionSlots();
                device.BuildActionList();
                device.BuildEffectiveActions();
            }
            // Default devices are not part of DeviceList, so they need their own pass. Actions
            // attached by InputType above belong to them.
            foreach (var dDevice in DefaultDeviceList.OfType<Device>())
            {
                dDevice.ResetActionStatus();
                dDevice.BuildActionSlots();
                dDevice.BuildActionList();
                dDevice.BuildEffectiveActions();
            }

            // Action list refreshing is turned back on only now, after every device and default
            // device has rebuilt its action data.
            Device.RefreshActionList = true;
        }

        /// <summary>
        /// Used to load just the User Groups from an XML file.
        /// </summary>
        /// <param name="model">The Model to parse.</param>
        public void ParseGroupsModel(Model.Vacs model)
        {
            // Unlike ParseModel, an empty UserGroups list here does replace GroupList with an
            // empty list. Only null leaves it unchanged. No other collection is touched, and no
            // actions are relinked.
            if (model.UserGroups != null)
            {
                List<IUserGroup> ugs = new List<IUserGroup>();
                foreach (Model.UserGroup ug in model.UserGroups)
                {
                    UserGroup newUserGroup = new UserGroup(this);
                    newUserGroup.ParseModel(ug);
                    ugs.Add(newUserGroup);
                }
                GroupList = ugs;
            }

        }

        #endregion

        #region Scheduled Actions

        /// <summary>
        /// Add a new Scheduled Action to our list.
        /// </summary>
        private void AddScheduledAction_Execute()
        {
            // The new entry gets only a description. Unlike new user groups and mic passwords, it
            // receives no ID here. Selecting it makes it the target of the remove command.
            var newScheduledAction = new ScheduledAction(this) { Description = "New Scheduled Action" };
            ScheduledActions.Add(newScheduledAction);
            CurrentlySelectedScheduledAction = newScheduledAction;
        }

        /// <summary>
        /// Removal is possible if a scheduled action is selected.
        /// </summary>
        private bool RemoveScheduledAction_CanExecute()
        {
            // Drives the enabled state of the remove command. With nothing selected, the execute
            // method below cannot run.
            return (CurrentlySelectedScheduledAction != null);
        }

        /// <summary>
        /// Remove the selected scheduled action, if one is selected.
        /// </summary>
        private async void RemoveScheduledAction_Execute()
        {
            // The dialog is polled every 100 ms until CurrentResult is no longer null. Awaiting
            // the delay keeps the UI responsive while the user decides. A false result cancels the
            // removal.
            var dlg1 = Evvofen.GUI.Tools.Messages.ShowError("Are you sure?", "Confirmation", Evvofen.GUI.Tools.Messages.MessageBoxControlTypes.YesNo);
            while (dlg1.CurrentResult == null) await System.Threading.Tasks.Task.Delay(100);

            if (dlg1.CurrentResult == false) return;

            // Removing takes longer than we expect so we'll ask the user to confirm.
            if (CurrentlySelectedScheduledAction.Action != null)
            {
                // The second confirmation appears only when the scheduled action owns an embedded
                // action. Answering no there also cancels the whole removal.
                var dlg = Evvofen.GUI.Tools.Messages.ShowError("This action has an embedded action which takes some time " +
                                                   "to remove.  Hit yes to remove and hit back to navigate " +
                                                   "away during the removal process.  A message box will confirm the removal of all actions.",
                                                   "Confirmation", Evvofen.GUI.Tools.Messages.MessageBoxControlTypes.YesNo);
                while (dlg.CurrentResult == null) await System.Threading.Tasks.Task.Delay(100);

                if (dlg.CurrentResult == false) return;
            }

            // CurrentlySelectedScheduledAction is read again after the awaits, so whatever is
            // selected when the dialogs close is what gets removed. Its embedded action is removed
            // before the scheduled action leaves the list.
            EntityDeletionHelper.RemoveAction(CurrentlySelectedScheduledAction.Action);
            // Only the scheduled action itself is taken out of ScheduledActions here. Its embedded
            // action was handed to the deletion helper on the line before.
            ScheduledActions.Remove(CurrentlySelectedScheduledAction);
        }

        #endregion

        #region Device List Building

        // This raises the DeviceType field which is bound in the group editor.
        private void device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Type or IsOutputDevice refresh GroupedOutputsList. Other device
            // property changes are ignored here.
            if (e.PropertyName == "Type" || e.PropertyName == "IsOutputDevice")
                RaisePropertyChanged(() => GroupedOutputsList);
        }

        // When the device list gets set, all of the child viewmodels go with it.  We do need to attach a handler as well as invalidate
        // our input and output device lists.
        private void DeviceList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {            
            // Subscribes added devices and unsubscribes removed ones, so a device taken out of the
            // list no longer triggers GroupedOutputsList updates. A Reset notification carries
            // neither list, so in that case only the invalidation below runs.
            if (e.NewItems != null)
            {
                foreach (IDevice dev in e.NewItems.OfType<IDevice>()) dev.PropertyChanged += device_PropertyChanged;
            }
            if (e.OldItems != null)
            {
                foreach (IDevice dev in e.OldItems.OfType<IDevice>()) dev.PropertyChanged -= device_PropertyChanged;
            }
            // Every device still in the list, not only the changed ones, invalidates its device
            // list. Entries that are not Device instances are skipped by the as-cast.
            foreach (IDevice dev in _deviceList) (dev as Device)?.InvalidateDeviceList();

            // The cached Inputs value is dropped so it is recomputed on next access, and
            // GroupedOutputsList is re-announced to bindings.
            InvalidateCache(() => Inputs);
            RaisePropertyChanged(() => GroupedOutputsList);
        }

        #endregion

        #region Groups

        /// <summary>
        /// Add a new group to our group list and then push it to the Value (not selected value) property in the detail editor.
        /// </summary>
        private void AddUserGroup_Execute()
        {
            // The ID comes from NextGroupID before the group is added. The new group is then
            // selected so the editor shows it and the remove command targets it.
            var newUserGroup = new UserGroup(this) { Name = "New User Group", ID = NextGroupID() };
            GroupList.Add(newUserGroup);
            CurrentlySelectedUserGroup = newUserGroup;
        }

        /// <summary>
        /// Removal is possible if we have a currently selected user group.
        /// </summary>
        private bool RemoveUserGroup_CanExecute()
        {
            // Enables the remove command only while a user group is selected.
            return CurrentlySelectedUserGroup != null;
        }

        /// <summary>
        /// Remove the currently selected user group.
        /// </summary>
        private async void RemoveUserGroup_Execute()
        {
            // One confirmation is enough for groups. The wait loop polls the dialog every 100 ms
            // and does not block the UI thread.
            var dlg = Evvofen.GUI.Tools.Messages.ShowError("This user group consumes all the available actions, which takes a long time to remove." +
                                       " Confirm to remove and wait for all other groups to update.",
                                       "Confirmation", Evvofen.GUI.Tools.Messages.MessageBoxControlTypes.YesNo);
            while (dlg.CurrentResult == null) await System.Threading.Tasks.Task.Delay(100);

            if (dlg.CurrentResult == false) return;

            // This method does not remove the group from GroupList itself. The whole removal,
            // including the list, is left to EntityDeletionHelper.RemoveUserGroup.
            EntityDeletionHelper.RemoveUserGroup(CurrentlySelectedUserGroup);
        }

        #endregion

        #region Mic Passwords

        /// <summary>
        /// Add a new Mic Password and then set the editor to point to it.
        /// </summary>
        private void AddMicPassword_Execute()
        {
            // Same pattern as user groups: an ID comes from NextPasswordID, the password is
            // appended to the list, and it becomes the current selection.
            var newMic = new MicPassword(this) { Description = "New Mic Password", ID = NextPasswordID() };
            MicPasswordList.Add(newMic);
            CurrentlySelectedMicPassword = newMic;
        }

        /// <summary>
        /// Removal is possible if we have a currently editable selected Mic Password.
        /// </summary>
        private bool RemoveMicPassword_CanExecute()
        {
            // Enables the remove command only while a mic password is selected.
            return CurrentlySelectedMicPassword != null;
        }

        /// <summary>
        /// Remove the currently selected password.
        /// </summary>
        private async void RemoveMicPassword_Execute()
        {
            // Uses the same single confirmation and 100 ms polling as user group removal. A false
            // result leaves the password in place.
            var dlg = Evvofen.GUI.Tools.Messages.ShowError("This mic password consumes all the available actions, which takes a long time to remove." +
                                       " Confirm to remove and wait for all other groups to update.",
                                       "Confirmation", Evvofen.GUI.Tools.Messages.MessageBoxControlTypes.YesNo);
            while (dlg.CurrentResult == null) await System.Threading.Tasks.Task.Delay(100);

            if (dlg.CurrentResult == false) return;

            // As with user groups, removal from MicPasswordList is left to the deletion helper.
            // The password passed is whichever one is selected after the dialog closes.
            EntityDeletionHelper.RemoveMicPassword(CurrentlySelectedMicPassword);
        }

        #endregion
    }
}
