/*
 * Works out which actions and levels a device finally carries, as lazily evaluated sequences drawn
 * from the parent system's action list. Both properties rebuild the action list each time they are
 * enumerated. FinalActions filters the system's actions by entry code. FinalLevels lists the
 * levels of the default actions first, then adds the device's own levels that no final action
 * uses.
 */
using System;
using System.Collections.Generic;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using System.Linq;
using GalaSoft.MvvmLight.Command;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    using DeviceModel = Evvofen.ObvoRa.Model.Devices.Device;

    public partial class Device : Evvofen.GUI.Tools.EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner,
        IDevice, Evvofen.ObvoRa.ConfigurationObjects.Interfaces.IIPv4Device, IModelParser<DeviceModel>,
        IAudioZoneOwner, IAmpSlotOwner, ICobranetTransmitterOwner, IVisScreenOwner,
        IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner,
        Evvofen.ObvoRa.ConfigurationObjects.Interfaces.IActionOwner, ILogicInputOwner, IAudioSourceDevice, Interfaces.ILevelOwner
    {
        #region Action & Slot Management
        internal IEnumerable<VACSAction> FinalActions
        {
            get
            {
                this.BuildActionList();
                // Action slots are built only while builtActionSlots is false, whereas the action
                // list is rebuilt on every enumeration.
                if (!builtActionSlots) this.BuildActionSlots();

                // The early exits are checked on every enumeration, so each one gives the same
                // actions.
                if (IsDefault)
                { if (!HasDefaultActions) yield break; }
                else if (!HasDeviceActions && Type != DeviceTypes.Input) yield break;

                if (IsDefault)
                {
                    // A default device keeps every system action whose entry code, with null
                    // treated as 65535, has no entry here, plus the actions that an existing entry
                    // lists.
                    foreach (var a in ParentSystem.ActionList.Where(a =>
                        entryCodes.TryGetValue(a.EntryCode ?? 65535) == null ||
                        entryCodes[a.EntryCode ?? 65535].Actions.Contains(a)))
                        yield return a;
                }
                else
                {
                    // Any other device keeps only the actions listed under an entry code it knows,
                    // so an unmatched code drops the action.
                    foreach (var a in ParentSystem.ActionList.Where(a =>
                        entryCodes.TryGetValue(a.EntryCode ?? 65535) != null &&
                        entryCodes[a.EntryCode ?? 65535].Actions.Contains(a)))
                        yield return a;
                }
            }
        }
        private IEnumerable<ILevel> FinalLevels
        {
            get
            {
                this.BuildActionList();
                // The lookup is keyed by level name, so two levels that share a name make
                // ToDictionary throw before anything is yielded.
                var lookup = ((Evvofen.ObvoRa.ConfigurationObjects.Interfaces.IActionOwner)this).GetDefaultActions()
                    .Select(ac => ac.Level)
                    .Concat(((Interfaces.ILevelOwner)this).Levels)
                    .ToDictionary(l => l.Name);
                foreach (var l in ((Evvofen.ObvoRa.ConfigurationObjects.Interfaces.IActionOwner)this).GetDefaultActions()
                    .Select(ac => ac.Level))
                    yield return lookup[l.Name];

                // Each own level re-enumerates FinalActions, which rebuilds the action list once
                // per level.
                foreach (var l in ((Interfaces.ILevelOwner)this).Levels)
                    if (!this.FinalActions.Any(ac => ac.Level.Name == l.Name))
                        yield return lookup[l.Name];
            }
        }
        #endregion
    }
}
