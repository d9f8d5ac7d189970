/*
 * Manages the parts of a device that deal with SIP extensions, actions, screens, levels and
 * several editor commands. Actions are not stored on the device. They live in
 * ParentSystem.ActionList and are tagged with DeviceID, or with InputType for a default device;
 * AddAction and RemoveAction set or clear these tags and keep the shared list in step.
 * BuildActionSlots first builds the default device of the same type, then creates the per-type
 * button, sidekick and logic input slots, guarded by builtActionSlots. The SIP properties fall
 * back on the device IP or the system SIP configuration and answer only for SIP endpoints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Input;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using System.Collections.ObjectModel;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice, IIPv4Device,
        IModelParser<Model.Devices.Device>, IAudioZoneOwner, IAmpSlotOwner, IAudioSourceDevice, ICobranetTransmitterOwner, IVisScreenOwner,
        IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner, IActionOwner, ILogicInputOwner, ILevelOwner
    {
        /// <summary>
        /// The setter wraps the incoming list in a new ObservableCollection, so later edits to the
        /// caller's list are not seen here. Assigning any other list, even one with the same items,
        /// replaces the collection and raises the change.
        /// </summary>
        public IList<ISIPExtension> SIPExtensions
        {
            get { return this.sipExtensions; }
            set
            {
                if (this.sipExtensions != value)
                {
                    // The handler is detached from the old collection before it is replaced, so
                    // removals from that collection stop calling ValidateOutgoing.
                    if (this.sipExtensions != null)
                        this.sipExtensions.CollectionChanged -= this.SipExtensions_CollectionChanged;
                    this.sipExtensions = value == null ? null : new ObservableCollection<ISIPExtension>(value);
                    if (this.sipExtensions != null)
                        this.sipExtensions.CollectionChanged += this.SipExtensions_CollectionChanged;
                    this.RaisePropertyChanged(() => this.SIPExtensions);
                }
            }
        }

        /// <summary>
        /// This is a lazy filter over the shared ActionList and is run again on every enumeration.
        /// A default device matches by InputType equal to its Type; any other device matches by
        /// DeviceID equal to its ID.
        /// </summary>
        public IEnumerable<VACSAction> Actions
        {
            get
            {
                if (this.IsDefault)
                    foreach (VACSAction action in this.ParentSystem.ActionList.Where(action => action.InputType == this.Type))
                        yield return action;
                else
                    foreach (VACSAction action in this.ParentSystem.ActionList.Where(action => action.DeviceID == this.ID))
                        yield return action;
            }
        }

        /// <summary>
        /// Only one tag is set; the other is left as it was. Contains stops the same action from
        /// being listed twice. Effective actions and ActionString are refreshed only while
        /// RefreshActionList is true.
        /// </summary>
        public void AddAction(VACSAction action)
        {
            if (this.IsDefault)
                action.InputType = this.Type;
            else
                action.DeviceID = this.ID;
            if (!this.ParentSystem.ActionList.Contains(action))
                this.ParentSystem.ActionList.Add(action);
            if (RefreshActionList)
            {
                this.BuildEffectiveActions();
                this.RaisePropertyChanged(() => this.ActionString);
            }
        }

        public void RemoveAction(VACSAction action)
        {
            // Both tags are cleared, so the action matches no device's Actions filter, whether it
            // was a default or a per-device action.
            action.DeviceID = null;
            action.InputType = null;
            if (this.ParentSystem.ActionList.Contains(action))
                this.ParentSystem.ActionList.Remove(action);
            if (RefreshActionList)
            {
                this.BuildEffectiveActions();
                this.RaisePropertyChanged(() => this.ActionString);
            }
        }

        /// <summary>
        /// Scans upward from 5065 and returns the first port that no extension uses as LocalSIPPort
        /// and that is not in ForbiddenPorts. For example, if 5065 and 5066 are taken, it returns
        /// 5067 unless that port is forbidden. sipExtensions must be non-null.
        /// </summary>
        public uint NextSIPPort()
        {
            uint port = 5065;
            while (this.sipExtensions.Any(x => x.LocalSIPPort == port)
                || SIPExtension.ForbiddenPorts.Contains(port))
                port++;
            return port;
        }

        public uint NextRTPPort()
        {
            // Takes the highest LocalRTPPort, counting a missing one as 0 and using 40004 as a
            // floor, then adds 2 and rounds down to even. With no extensions this gives 40006;
            // with a maximum of 40007 it gives 40009, rounded to 40008, which is still above every
            // used port.
            uint port = this.sipExtensions.Select(x => x.LocalRTPPort.GetValueOrDefault()).Concat(new uint[] { 40004 }).Max() + 2;
            return port % 2 == 0 ? port : port - 1;
        }

        public void BuildActionSlots()
        {
            // A non-default device first builds the default device of its type, so the type-wide
            // actions exist before this device's own slots. If the parent or its default list is
            // missing, this step is skipped.
            if (!this.IsDefault)
            {
                IActionOwner defaultDevice = this.ParentSystem?.DefaultDeviceList?.FirstOrDefault(a => a.Type == this.Type) as IActionOwner;
                if (defaultDevice != null)
                    defaultDevice.BuildActionSlots();
            }

            // The flag is set before any slot is created, so any later call returns at this point
            // while the flag stays set.
            if (this.builtActionSlots)
                return;
            this.builtActionSlots = true;

            switch (this.Type)
            {
                case DeviceTypes.VACS_Remote_Subscriber:
                case DeviceTypes.VIP_9500E_XR_Keypad_with_screen:
                case DeviceTypes.VACS_Remote_Subscriber_2:
                    // Button "0" is the Push To Talk slot and is created only if no action of this
                    // device already has that number.
                    if (this.Actions.Count(action => action.ButtonNumber == "0") == 0)
                    {
                        VACSAction talkAction = new VACSAction(this, 0) { Description = "Push To Talk", Type = ActionTypes.Button };
                        this.AddAction(talkAction);
                    }
                    for (int i = 1; i <= 4; ++i)
                    {
                        // Buttons are compared as invariant-culture strings, so button 3 matches
                        // ButtonNumber "3". Only buttons that are missing are created.
                        if (this.Actions.Count(action => action.ButtonNumber == i.ToString(System.Globalization.CultureInfo.InvariantCulture)) > 0)
                            continue;
                        VACSAction newAction = new VACSAction(this, i) { Type = ActionTypes.Button };
                        newAction.Description = "Button " + newAction.ButtonNumber;
                        this.AddAction(newAction);
                    }
                    // Actions is queried again on each pass, and the action last in ActionList
                    // order is removed until five remain: Push To Talk plus four buttons.
                    while (this.Actions.Count() > 5)
                        this.RemoveAction(this.Actions.Last());
                    break;

                // These keypad types get only the Push To Talk slot.
                case DeviceTypes.VIP_9100_Remote_Keypad:
                    if (this.Actions.Count(action => action.ButtonNumber == "0") == 0)
                    {
                        VACSAction talkAction = new VACSAction(this, 0) { Description = "Push To Talk", Type = ActionTypes.Button };
                        this.AddAction(talkAction);
                    }
                    break;                    
                
                case DeviceTypes.VIP_9400E_XRC_Remote_Keypad_and_Screen:
                case DeviceTypes.VIP_9400_XR_Keypad_and_Station_Interface:
                    if (this.Actions.Count(action => action.ButtonNumber == "0") == 0)
                    {
                        VACSAction talkAction = new VACSAction(this, 0) { Description = "Push To Talk", Type = ActionTypes.Button };
                        this.AddAction(talkAction);
                    }
                    break;
                
                case DeviceTypes.IIR_10100:
                    // The snapshot is taken before Push To Talk is added, so the sidekick filters
                    // below compare against the actions that existed on entry. Each sidekick adds
                    // only entry codes not already present as an action's EntryCode.
                    List<VACSAction> sidekicks = this.Actions.ToList();
                    if (sidekicks.Count(action => action.ButtonNumber == "0") == 0)
                    {
                        VACSAction talkAction = new VACSAction(this, 0) { Description = "Push To Talk", Type = ActionTypes.Button };
                        this.AddAction(talkAction);
                    }
                    // For each six-button sidekick, every entry code in its list that is not
                    // already an EntryCode in the snapshot gets a new action. The description uses
                    // the code's 1-based position in the list, so the third code becomes "Sidekick
                    // 1 Button 3".
                    if (this.SidekickType1 == SidekickType.Six_Button)
                        foreach (VACSAction action in SideKick1EntryCodes.Where(x => !sidekicks.Any(y => y.EntryCode == x)).Select(x => new VACSAction(this, x) { Description = "Sidekick 1 Button " + (SideKick1EntryCodes.IndexOf(x) + 1) }))
                            this.AddAction(action);
                    if (this.SidekickType2 == SidekickType.Six_Button)
                        foreach (VACSAction action in SideKick2EntryCodes.Where(x => !sidekicks.Any(y => y.EntryCode == x)).Select(x => new VACSAction(this, x) { Description = "Sidekick 2 Button " + (SideKick2EntryCodes.IndexOf(x) + 1) }))
                            this.AddAction(action);
                    if (this.SidekickType3 == SidekickType.Six_Button)
                        foreach (VACSAction action in SideKick3EntryCodes.Where(x => !sidekicks.Any(y => y.EntryCode == x)).Select(x => new VACSAction(this, x) { Description = "Sidekick 3 Button " + (SideKick3EntryCodes.IndexOf(x) + 1) }))
                            this.AddAction(action);
                    break;
            }

            //build logic input slots
            if (this.LogicInputSlotCount != null && !this.IsDefault)
            {
                // The default range is 1 to the slot count. An Icon_6024Plus is shifted so the
                // range ends at 32: 8 slots give 25 to 32. An Icon_6024 is shifted by 16: 8 slots
                // give 17 to 24. Default devices skip this block.
                int minLogID = 1;
                int maxLogID = this.LogicInputSlotCount.Value;
                switch (this.Type)
                {
                    case DeviceTypes.Icon_6024Plus:
                        minLogID += 32 - this.LogicInputSlotCount.Value;
                        maxLogID += 32 - this.LogicInputSlotCount.Value;
                        break;
                    case DeviceTypes.Icon_6024:
                        minLogID += 16;
                        maxLogID += 16;
                        break;
                }
                for (int logID = minLogID; logID <= maxLogID; ++logID)
                {
                    // Each logic ID in the range gets both an ON and an OFF action, and each is
                    // created only when missing.
                    if (!this.HasLogicIDandState(logID, LogicStates.ON))
                    {
                        VACSAction onAction = new VACSAction(this) { LogicID = logID, LogicState = LogicStates.ON, Type = ActionTypes.Button };
                        onAction.Description = "Logic Input " + onAction.LogicID.ToString() + " ON";
                        this.AddAction(onAction);
                    }
                    if (!this.HasLogicIDandState(logID, LogicStates.OFF))
                    {
                        VACSAction offAction = new VACSAction(this) { LogicID = logID, LogicState = LogicStates.OFF, Type = ActionTypes.Button };
                        offAction.Description = "Logic Input " + offAction.LogicID.ToString() + " OFF";
                        this.AddAction(offAction);
                    }
                }
                // Every action of this device whose LogicID is null or outside the range is
                // removed. After this step the device holds only logic input slots that are in
                // range. ToList takes the snapshot first, because RemoveAction changes the list
                // the query reads.
                List<VACSAction> removedLogicActions =
                    this.Actions.Where(action => action.LogicID == null || action.LogicID < minLogID || action.LogicID > maxLogID).ToList();
                foreach (VACSAction action in removedLogicActions)
                    this.RemoveAction(action);
            }

            //final details
            this.builtActionSlots = true;
            // Effective actions are rebuilt here once, whatever the value of RefreshActionList.
            this.BuildEffectiveActions();
        }

        /// <summary>
        /// Returns a value only for SIP_Endpoint and falls back to the device IP when no separate
        /// address is set.
        /// </summary>
        public string LocalSipIpAddress
        {
            get
            {
                switch (this.Type)
                {
                    case DeviceTypes.SIP_Endpoint:
                        return this.localSipIpAddress ?? this.IP;
                    default:
                        return null;
                }
            }
            set
            {
                // A value equal to IP is stored as null, so the address keeps following the device
                // IP if that IP changes later.
                this.localSipIpAddress = Equals(this.IP, value) ? null : value;
                this.RaisePropertyChanged(() => this.LocalSipIpAddress);
            }
        }

        public string UserDomain
        {
            get
            {
                switch (Type)
                {
                    // The domain comes from the system-wide SIP configuration and is shown only
                    // when the mode is not Advanced. Otherwise, and for other types, it is null.
                    case DeviceTypes.SIP_Endpoint when ParentSystem?.SipConfiguration?.SipConfigurationMode != SipConfigurationModes.Advanced:
                        return ParentSystem?.SipConfiguration?.UserDomain;
                    default:
                        return null;
                }
            }
            set
            {
                // The setter writes to the shared system configuration, so every SIP endpoint
                // reading it sees the new domain. It does not check the device type, and when
                // there is no configuration the value is dropped without notice.
                if (ParentSystem?.SipConfiguration != null)
                {
                    ParentSystem.SipConfiguration.UserDomain = value;
                    RaisePropertyChanged(() => UserDomain);
                }
            }
        }

        /// <summary>
        /// Proxy, BackupProxy and StunServer read through to the system configuration for SIP
        /// endpoints. Unlike UserDomain, they do not check the Advanced mode.
        /// </summary>
        public IpLocation Proxy => this.Type == DeviceTypes.SIP_Endpoint ? this.ParentSystem?.SipConfiguration?.Proxy : null;
        public IpLocation BackupProxy => this.Type == DeviceTypes.SIP_Endpoint ? this.ParentSystem?.SipConfiguration?.BackupProxy : null;
        public IpLocation StunServer => this.Type == DeviceTypes.SIP_Endpoint ? this.ParentSystem?.SipConfiguration?.StunServer : null;

        [AllValid]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Screens")]
        public IList<IVisScreen> VisScreens
        {
            get
            {
                // The getter has side effects for XDC_6464: it creates the collection and always
                // makes sure it holds at least one screen, so removing the last screen is followed
                // by a fresh one on the next read. Other types get null even if the field holds
                // screens.
                if (this.Type == DeviceTypes.XDC_6464)
                {
                    if (this.visScreens == null)
                        this.visScreens = new ObservableCollection<IVisScreen>();
                    if (!this.visScreens.Any())
                        this.visScreens.Add(new VisScreen(this));

                    return this.visScreens;
                }
                return null;
            }
            set
            {
                if (this.visScreens != value)
                {
                    this.visScreens = value == null ? null : new ObservableCollection<IVisScreen>(value);
                    this.RaisePropertyChanged(() => this.VisScreens);
                }
            }
        }

        /// <summary>
        /// IIR_16_J and IIR_32 supervise every slot. IIR_16 and IIR_16_xA_6 supervise only slots
        /// above 4, so slot 5 gives true and slot 4 gives false. Every other type gives false.
        /// </summary>
        private bool LogicSlotSupervised(int slotId)
        {
            switch (this.Type)
            {
                case DeviceTypes.IIR_16_J:
                case DeviceTypes.IIR_32:
                    return true;
                case DeviceTypes.IIR_16:
                case DeviceTypes.IIR_16_xA_6:
                    return slotId > 4;
                default:
                    return false;
            }
        }

        /// <summary>
        /// For Avio Dante devices, returns the smallest multiple of 256 that no Device in the
        /// system uses as nodeIDOffset. For example, if 0 and 256 are taken, it returns 512. Other
        /// types get null.
        /// </summary>
        private int? NextNodeIDOffset()
        {
            if (this.Type == DeviceTypes.Avio_DC_Dante || this.Type == DeviceTypes.Avio_AC_Dante)
            {
                int current = 0;
                while(this.ParentSystem.DeviceList.OfType<Device>().Any(a => a.nodeIDOffset == current))
                {
                    current += 256;
                }
                return current;
            }
            else
                return null;
        }

        private void SipExtensions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only removals trigger revalidation of outgoing configuration; additions and
            // replacements do not.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                this.ParentSystem?.ValidateOutgoing();
        }

        public void InvalidateDeviceList()
        {
            // Zones are invalidated first, then the cached DeviceList value.
            this.InvalidateZones();
            this.InvalidateCache(() => this.DeviceList);
        }

        #region Commands
        private void addVisScreen_Execute()
        {
            // The new screen is added through the VisScreens getter and becomes the selected
            // screen.
            VisScreen newScreen = new VisScreen(this);
            this.VisScreens.Add(newScreen);
            this.CurrentlySelectedVisScreen = newScreen;
        }

        /// <summary>
        /// The selected screen is removed only after the user confirms the prompt.
        /// </summary>
        private async void removeVisScreen_Execute()
        {
            if (await this.ParentSystem.UserPromptCallback("You cannot recover this screen if you remove it. Continue?", generateMessage: false, confirmOption: true))
                this.VisScreens.Remove(this.CurrentlySelectedVisScreen);
        }

        private void addExt8000Zone_Execute()
        {
            // The new zone is appended and selected at once, so the editor shows it for editing.
            Ext8000Zone newZone = new Ext8000Zone(this, 0, "New External 8000 Zone");
            this.Ext8000Zones.Add(newZone);
            this.CurrentlySelectedExt8000Zone = newZone;
        }

        private async void removeExt8000Zone_Execute()
        {
            // The zone with ID 0 is the fixed 'NONE' zone and cannot be removed.
            if (this.CurrentlySelectedExt8000Zone.ID == 0)
            {
                await this.ParentSystem.UserPromptCallback("You cannot remove the 'NONE' zone", generateMessage: false, confirmOption: false, canCancel: false);
                return;
            }
            // A zone still referenced by any action's zone numbers is refused, so no action is
            // left pointing at a missing zone.
            var actions = this.ParentSystem.ActionList.Where(a => a.ZoneNumbers?.Contains(this.CurrentlySelectedExt8000Zone.Number) == true);
            if (actions.Any())
            {
                await this.ParentSystem.UserPromptCallback("Cannot remove this zone while it is assigned to actions.", generateMessage: false, confirmOption: false, canCancel: false);
                return;
            }
            // Only after both checks pass is the user asked to confirm the removal, which cannot
            // be undone.
            if (await this.ParentSystem.UserPromptCallback("You cannot recover this zone if you remove it. Continue?", generateMessage: false, confirmOption: true))
                this.Ext8000Zones.Remove(this.CurrentlySelectedExt8000Zone);
        }

        private void addCoController_Execute()
        {
            // A new co-controller starts with EmptyIP as its address and is selected.
            CoController newController = new CoController() { IpAddress = EmptyIP };
            this.CoControllers.Add(newController);
            this.CurrentlySelectedCoController = newController;
        }

        private async void removeCoController_Execute()
        {
            // The selected co-controller is removed only after the user confirms.
            if (await this.ParentSystem.UserPromptCallback("You cannot recover this zone if you remove it. Continue?", generateMessage: false, confirmOption: true))
                this.CoControllers.Remove(this.CurrentlySelectedCoController);
        }

        #endregion Commands

        private static string GetLevelName(DeviceTypes ownerType, string keyName)
        {
            if (ownerType == DeviceTypes.TM_1630)
            {
                switch (keyName)
                {
                    case Device.LEVEL_MICA:
                        return "Mic A";
                    case Device.LEVEL_MICB:
                        return "Mic B";
                    case Device.LEVEL_AUX1:
                        return "Aux";
                    case Device.LEVEL_AUX2:
                        return "Line 3";
                    case Device.LEVEL_AUX3:
                        return "Line 2";
                    case Device.LEVEL_AUX4:
                        return "Line/Mic";
                }
            }
            else if (ownerType == DeviceTypes.XDC_3040 || ownerType == DeviceTypes.XDC2040)
            {
                switch (keyName)
                {
                    case Device.LEVEL_MIC:
                        return "Mic";
                }
            }
            return "Unknown Level";
        }

        private Level CreateLevel(string levelName)
        {
            // Known TM_1630 keys get a range of -60 to 10. An unknown TM_1630 key falls through to
            // the final default, which uses the same range. Type.Value is safe here because Type
            // has just matched TM_1630.
            if (this.Type == DeviceTypes.TM_1630)
            {
                switch (levelName)
                {
                    case LEVEL_MICA:
                    case LEVEL_MICB:
                    case LEVEL_AUX1:
                    case LEVEL_AUX2:
                    case LEVEL_AUX3:
                    case LEVEL_AUX4:
                        return new Level(this, Device.GetLevelName(this.Type.Value, levelName), minimum: -60, maximum: 10);
                }
            }
            else if (this.IsIpSpeaker)
            {
                // IP speakers use a range of 0 to 9 and start at 7. Every other device gets -60 to
                // 10 with no starting value set.
                return new Level(this, Device.GetLevelName(this.Type.GetValueOrDefault(), levelName), minimum: 0, maximum: 9) { CurrentValue = 7 };
            }
            return new Level(this, Device.GetLevelName(this.Type.GetValueOrDefault(), levelName), minimum: -60, maximum: 10);
        }
    }
}
