/*
 * Adds and removes the entries that VACS keeps in its lists: controllers, chimes, telephone
 * prompts, takes, user groups, mic passwords, scheduled actions and telephone templates. Each
 * removal reads the current selection, awaits Messages.UserVerifyDeletion, and changes nothing
 * unless the user confirms. Most removals note the item's index before removing it and then select
 * the item now at that index, clamped to the last remaining one, or null when the list is empty.
 * Adding a system entry asks for a controller type through Messages.SelectFromList, builds that
 * controller for this VACS, appends it to Controllers and selects it. All of these methods are
 * async void, so callers cannot await them or catch their exceptions.
 */
using System;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.Types;
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using ModelVacs = Evvofen.ObvoRa.Model.Vacs;
using System.Collections.Generic;
using Task = System.Threading.Tasks.Task;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.Model.Serialization;
using System.IO.Compression;
using ImageTools;
using ImageTools.IO.Png;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evvofen.GUI;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.Xml.Linq;
using System.Threading.Tasks;
using EvvofenStrings = Evvofen.ObvoRa.Types.ApplicationStrings;
using AppStrings = Evvofen.ObvoRa.Types.ApplicationStrings;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public partial class VACS : EvvofenViewModelBase, IVacs, IToneTemplateOwner, IActionOwner
    {
        /// <summary>Adds a new system entry.</summary>
        public async void AddSystemEntry()
        {
            // These six captions appear in the list prompt in this order, and each has exactly one
            // matching branch below.
            List<string> lcOptions = new List<string>
            {
                EvvofenStrings.vACS,
                EvvofenStrings.vACSLifeline,
                EvvofenStrings.ACS,
                EvvofenStrings.ACSLifeline,
                EvvofenStrings.Remote800,
                EvvofenStrings.EN5400Series
            };

            ListPrompt ldlcPrompt = new ListPrompt("Select Controller Type", null, lcOptions);

            // Each branch below compares the selected text with the same EvvofenStrings values
            // used in lcOptions, so an option and its branch must stay in step. A result that
            // matches no option adds nothing and leaves the selection unchanged.
            string lcSelected = (string)await Messages.SelectFromList(ldlcPrompt);

            if (lcSelected == EvvofenStrings.vACS)
            {
                // Every branch builds its controller with this VACS as its argument, appends it to
                // the end of Controllers, and then selects it, so the new entry becomes the
                // current system.
                RemoteVacsController remoteVacsController = new RemoteVacsController(this);

                Controllers.Add(remoteVacsController);
                CurrentlySelectedSystem = remoteVacsController;
            }
            else if (lcSelected == EvvofenStrings.vACSLifeline)
            {
                VacsLifeline remoteVACSLifeline = new VacsLifeline(this);

                Controllers.Add(remoteVACSLifeline);
                CurrentlySelectedSystem = remoteVACSLifeline;
            }
            else if (lcSelected == EvvofenStrings.ACS)
            {
                AcsController acs = new AcsController(this);

                Controllers.Add(acs);
                CurrentlySelectedSystem = acs;
            }
            else if (lcSelected == EvvofenStrings.ACSLifeline)
            {
                AcsLifeline lifeline = new AcsLifeline(this);

                Controllers.Add(lifeline);
                CurrentlySelectedSystem = lifeline;
            }
            else if (lcSelected == EvvofenStrings.Remote800)
            {
                Remote8000Controller remote8000 = new Remote8000Controller(this);

                Controllers.Add(remote8000);
                CurrentlySelectedSystem = remote8000;
            }
            else if (lcSelected == EvvofenStrings.EN5400Series)
            {
                Remote5400Controller remote5400 = new Remote5400Controller(this);

                Controllers.Add(remote5400);
                CurrentlySelectedSystem = remote5400;
            }
        }

        /// <summary>
        /// Deletes the currently selected system entry.
        /// </summary>
        public async void RemoveSelectedSystem()
        {
            // Confirm deletion
            IController lcSelectedController = CurrentlySelectedSystem;

            // Returns before any prompt when nothing is selected or the selection is a
            // LocalVacsController, so this method can never delete the local controller.
            if (lcSelectedController == null || lcSelectedController is LocalVacsController)
                return;

            // If the user declines, the controller, its devices and the selection all stay as they
            // were.
            bool proceed = await Messages.UserVerifyDeletion(lcSelectedController.DisplayString);

            if (proceed)
            {
                // Remove all the devices as well
                IDeviceOwner deviceOwner = lcSelectedController as IDeviceOwner;

                // Controllers that do not implement IDeviceOwner have no devices to remove, so
                // this step is skipped for them.
                if (deviceOwner != null)
                {
                    // The loop runs over a copy of DeviceList, so it is not disturbed if
                    // RemoveDevice changes that list while the loop runs.
                    foreach (IDevice device in deviceOwner.DeviceList.ToList())
                    {
                        RemoveDevice(device);
                    }
                }

                // Keep track of the currently selected system entry
                int indexOfCurrentlySelectedSystemEntry = Controllers.IndexOf(lcSelectedController);

                // Remove the currently selected system entry from the collection
                Controllers.Remove(lcSelectedController);

                // The index was taken before the removal. For example, removing C at index 2 from
                // [A, B, C] leaves two entries, and Math.Min(2, 1) selects B. Removing A at index
                // 0 gives Math.Min(0, 1) = 0, which selects B, now first.
                if (Controllers.Any())
                {
                    // Select another system entry
                    CurrentlySelectedSystem = Controllers[Math.Min(indexOfCurrentlySelectedSystemEntry, Controllers.Count - 1)];
                }
                else
                {
                    CurrentlySelectedSystem = null;
                }
            }
        }
        
            #region Chimes

            /// <summary>
            /// Removes the selected chime after the user confirms. Nothing happens when no chime is
            /// selected.
            /// </summary>
            public async void RemoveSelectedChime()
            {
                if (CurrentlySelectedChime != null)
                {
                    bool remove = await Messages.UserVerifyDeletion(CurrentlySelectedChime.DisplayString);

                    if (remove)
                    {
                        // Keep track of the currently selected chime
                        int indexOfCurrentlySelectedTelephoneTemplate = Chimes.IndexOf(CurrentlySelectedChime);

                        // Remove the currently selected chime from the collection
                        Chimes.Remove(CurrentlySelectedChime);

                        // The same index clamp as for controllers: removing the last of three
                        // chimes selects the new last one, and removing the only chime leaves the
                        // selection null.
                        CurrentlySelectedChime = Chimes.Any() ?
                            Chimes[Math.Min(indexOfCurrentlySelectedTelephoneTemplate, Chimes.Count - 1)] :
                            null;
                    }
                }
            }

            #endregion

            #region Telephone Prompts

            /// <summary>
            /// Removes the selected telephone prompt after confirmation. The index and the removal
            /// both use the _telephonePrompts field.
            /// </summary>
            public async void RemoveSelectedTelephonePrompt()
            {
                if (CurrentlySelectedTelephonePrompt != null)
                {
                    bool remove = await Messages.UserVerifyDeletion(CurrentlySelectedTelephonePrompt.DisplayString);

                    if (remove)
                    {
                        // Keep track of the currently selected telephone prompt
                        int indexOfCurrentlySelectedTelephonePrompt = _telephonePrompts.IndexOf(CurrentlySelectedTelephonePrompt);

                        // Remove the currently selected telephone prompt from the collection
                        _telephonePrompts.Remove(CurrentlySelectedTelephonePrompt);

                        // Reselects by the earlier index, clamped to the new count, or sets null
                        // when no prompts remain.
                        CurrentlySelectedTelephonePrompt = TelephonePrompts.Any() ? 
                            _telephonePrompts[Math.Min(indexOfCurrentlySelectedTelephonePrompt, _telephonePrompts.Count - 1)] : 
                            null;
                    }
                }
            }

            #endregion

            #region Takes

                /// <summary>
                /// Removes the selected take after confirmation. The removal and reselection are
                /// wrapped in a handler because an exception cannot reach the caller of an async
                /// void method.
                /// </summary>
                public async void RemoveSelectedTake()
                {
                    if (CurrentlySelectedTake != null)
                    {
                        bool remove = await Messages.UserVerifyDeletion(CurrentlySelectedTake.DisplayString);

                        if (remove)
                        {
                            // Any exception from IndexOf, Remove or the reselection is caught
                            // here. Whatever had already happened before the failure is not
                            // undone.
                            try
                            {
                                // Keep track of the currently selected take
                                int indexOfCurrentlySelectedTelephoneTemplate = _takes.IndexOf(CurrentlySelectedTake);

                                // Remove the currently selected take from the collection
                                _takes.Remove(CurrentlySelectedTake);


                                CurrentlySelectedTake = _takes.Any() ? _takes[Math.Min(indexOfCurrentlySelectedTelephoneTemplate, _takes.Count - 1)] : null;
                            }
                            catch (Exception ex)
                            {
                                // The failure is shown to the user with the exception message
                                // after a fixed prefix, and the method returns normally.
                                Messages.SendError("Error removing take: " + ex.Message);
                            }
                        }
                    }
                }

            #endregion

            #region User Groups
 
                /// <summary>
                /// Removes the selected user group after confirmation. Unlike the removals above,
                /// it does not pick a replacement selection.
                /// </summary>
                public async void RemoveSelectedUserGroup()
                {
                    var userGroup = CurrentlySelectedUserGroup;

                    if (userGroup != null)
                    {
                        var remove = await Messages.UserVerifyDeletion(userGroup.DisplayString);

                        if (remove)
                        {
                            GroupList.Remove(userGroup);
                        }
                    }

                    // The selection is cleared whether or not the user confirmed, and even when
                    // nothing was selected.
                    CurrentlySelectedUserGroup = null;
                }

                /// <summary>
                /// Removes the selected mic password after confirmation, following the same pattern
                /// as user groups.
                /// </summary>
                public async void RemoveSelectedMicPassword()
                {
                    var micPassword = CurrentlySelectedMicPassword;

                    if (micPassword != null)
                    {
                        var remove = await Messages.UserVerifyDeletion(micPassword.DisplayString);

                        if (remove)
                        {
                            // If MicPasswordList is null the removal is skipped, but the selection
                            // is still cleared below.
                            MicPasswordList?.Remove(micPassword);
                        }
                    }

                    CurrentlySelectedMicPassword = null;
                }

            #endregion

            #region Scheduled Actions

                /// <summary>
                /// Removes the selected scheduled action together with the action it refers to.
                /// </summary>
                public async void RemoveSelectedScheduledAction()
                {
                    if (CurrentlySelectedScheduledAction != null)
                    {
                        // Here the index is taken before the confirmation prompt, unlike the other
                        // removals, which take it after.
                        int indexofCurrentlySelectedScheduledAction = ScheduledActions.IndexOf(CurrentlySelectedScheduledAction);

                        bool remove = await Messages.UserVerifyDeletion(CurrentlySelectedScheduledAction.DisplayString);

                        if (remove)
                        {
                            // The linked action is read before the entry is removed. It is removed
                            // from ActionList only when it is non-null and present there, so
                            // deleting a scheduled action also deletes its action.
                            var action = CurrentlySelectedScheduledAction.Action;
                            ScheduledActions.Remove(CurrentlySelectedScheduledAction);

                            if (action != null && ActionList.Contains(action))
                            {
                                ActionList.Remove(action);
                            }

                            // Reselects by the clamped earlier index, or sets null when no
                            // scheduled actions remain.
                            CurrentlySelectedScheduledAction = ScheduledActions.Any() ? 
                                ScheduledActions.ElementAt(Math.Min(indexofCurrentlySelectedScheduledAction, ScheduledActions.Count - 1)) :
                                null;
                        }

                        
                    }
                }

            #endregion

            #region Telephone Templates

                /// <summary>
                /// Removes the selected telephone template. Touch-tone templates and the other
                /// templates are treated as two separate lists when the replacement is chosen.
                /// </summary>
                public async void RemoveSelectedTelephoneTemplate()
                {
                    if (CurrentlySelectedTelephoneTemplate != null)
                    {
                        var remove = await Messages.UserVerifyDeletion(CurrentlySelectedTelephoneTemplate.DisplayString);

                        if (remove)
                        {
                            // The position is computed among the entries of the same kind as the
                            // selected template (touch-tone or not), before the removal.
                            var isTouchtone = CurrentlySelectedTelephoneTemplate is TouchtoneTemplate;
                            // Builds the list of templates of the same kind as the selection, in
                            // the order of TelephoneTemplates, so the index below is a position
                            // within that kind only.
                            var keyPadTemplates = TelephoneTemplates.Where(template => (template is TouchtoneTemplate) == isTouchtone).ToList();
                            var indexOfCurrentlySelectedTelephoneTemplate = keyPadTemplates.ToList().IndexOf(CurrentlySelectedTelephoneTemplate);
                            _telephoneTemplates.Remove(CurrentlySelectedTelephoneTemplate);

                            // The replacement selection is drawn from the remaining entries of
                            // the same kind. The earlier position is clamped to their
                            // count, and the selection becomes null if there are none.
                            var talkOffTemplates = _telephoneTemplates.Where(template => (template is TouchtoneTemplate) == isTouchtone).ToList();
                            
                            // For example, with templates [T1, K1, T2, K2] where the T entries are
                            // touch-tone, removing T2 gives index 1 in [T1, T2]. Afterwards [T1]
                            // remains, Math.Min(1, 0) = 0, and T1 is selected rather than a K
                            // template.
                            CurrentlySelectedTelephoneTemplate = talkOffTemplates.Any() ?
                                            talkOffTemplates[Math.Min(indexOfCurrentlySelectedTelephoneTemplate, talkOffTemplates.Count - 1)] :
                                            null;

                        }
                    }
                }

            #endregion
        

    }
}
