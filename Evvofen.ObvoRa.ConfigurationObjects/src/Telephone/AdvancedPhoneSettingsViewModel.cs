/*
 * Exposes three phone settings of the parent system's local telephone interface as editable,
 * validated properties. The properties read and write that interface directly and keep no copies
 * of their own. When the interface is absent, the getters return fixed defaults and the setters do
 * nothing. BeginEdit snapshots the current values into private fields, and CancelEdit writes them
 * back through the same setters, so a cancel also reaches the interface.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone
{
    public class AdvancedPhoneSettingsViewModel : EvvofenViewModelBase
    {
        /// <summary>
        /// Snapshot taken by BeginEdit and written back by CancelEdit; these values mean nothing
        /// outside an edit.
        /// </summary>
        private int beoMenuRepeatCount;
        private int beoNoiseFloorLevel;
        private int beoEchoCancellationTimeMilliseconds;
        /// <summary>
        /// Yields nothing, so this view model reports no child objects.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }

        public AdvancedPhoneSettingsViewModel(VACS parentSystem)
        {
            ParentSystem = parentSystem;
        }

        [Hidden]
        public override string DisplayString
        {
            get { return "Advanced Phone Settings"; }
        }

        [Hidden]
        public VACS ParentSystem { get; private set; }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "MenuRepeatCount")]
        [SmallField]
        [Range(0, 10)]
        public int MenuRepeatCount
        {
            // Reads 5 when there is no local telephone interface. The Range attribute only
            // declares 0 to 10 for validation; the setter does not clamp.
            get { return ParentSystem.LocalTelephoneInterface?.PhoneMenuRepeatCount ?? 5; }
            set
            {
                // With no interface the value is dropped and no change notification is raised, so
                // a bound field keeps showing the default.
                if (ParentSystem.LocalTelephoneInterface != null)
                {
                    ParentSystem.LocalTelephoneInterface.PhoneMenuRepeatCount = value;
                    RaisePropertyChanged(() => MenuRepeatCount);
                }
            }
        }
        [Display(ResourceType = typeof(ApplicationStrings), Name = "IntercomMonitorNoiseFloor", Description = "ttIntercomMonitorNoiseFloor")]
        [SmallField]
        [Range(0, 32767)]
        public int NoiseFloorLevel
        {
            // Falls back to 5000 when the interface is missing.
            get { return ParentSystem.LocalTelephoneInterface?.PhoneNoiseFloorLevel ?? 5000; }
            set
            {
                if (ParentSystem.LocalTelephoneInterface != null)
                {
                    ParentSystem.LocalTelephoneInterface.PhoneNoiseFloorLevel = value;
                    RaisePropertyChanged(() => NoiseFloorLevel);
                }
            }
        }
        [Display(ResourceType = typeof(ApplicationStrings), Name = "IntercomMonitorEchoCancellationTime")]
        [SmallField]
        [Range(0, 2000)]
        public int EchoCancellationTimeMilliseconds
        {
            // Falls back to 500 ms when the interface is missing.
            get { return ParentSystem.LocalTelephoneInterface?.PhoneEchoCancellationTimeMS ?? 500; }
            set
            {
                if (ParentSystem.LocalTelephoneInterface != null)
                {
                    ParentSystem.LocalTelephoneInterface.PhoneEchoCancellationTimeMS = value;
                    RaisePropertyChanged(() => EchoCancellationTimeMilliseconds);
                }
            }
        }

        public override void BeginEdit()
        {
            // Snapshots only on the first call, so a repeated BeginEdit during an open edit keeps
            // the original values.
            if (!IsEditing)
            {
                beoMenuRepeatCount = MenuRepeatCount;
                beoNoiseFloorLevel = NoiseFloorLevel;
                beoEchoCancellationTimeMilliseconds = EchoCancellationTimeMilliseconds;
            }
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            // Writes back through the setters, which push to the interface and raise
            // notifications. This runs before base.CancelEdit, so IsEditing is still true here.
            if (IsEditing)
            {
                MenuRepeatCount = beoMenuRepeatCount;
                NoiseFloorLevel = beoNoiseFloorLevel;
                EchoCancellationTimeMilliseconds = beoEchoCancellationTimeMilliseconds;
            }
            base.CancelEdit();
        }
    }
}
