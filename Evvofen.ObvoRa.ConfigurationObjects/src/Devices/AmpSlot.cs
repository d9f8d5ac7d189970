using System.Collections.Generic;
using System.Globalization;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    /// <summary>
    /// One amplifier card slot of a device (the view model the first commit lacks; IAmpSlot and the
    /// devices' calls describe it): its slot number, channel count, amplifier type, backup switch
    /// and whether it is a line driver.
    /// </summary>
    public class AmpSlot : EvvofenViewModelBase, IAmpSlot
    {
        private bool _backupEnabled;
        private AmpTypes _ampType;
        private AmpSlot _beforeEdit;

        public AmpSlot(IAmpSlotOwner owner, int slotNumber = 0, AmpTypes ampType = default(AmpTypes), bool isLineDriver = false)
        {
            Owner = owner;
            SlotNumber = slotNumber;
            _ampType = ampType;
            IsLineDriver = isLineDriver;
        }

        public IAmpSlotOwner Owner { get; }

        public int SlotNumber { get; private set; }

        public int CardNumChannels { get; private set; }

        public bool IsLineDriver { get; private set; }

        public bool BackupEnabled
        {
            get { return _backupEnabled; }
            set
            {
                if (_backupEnabled == value) return;
                _backupEnabled = value;
                RaisePropertyChanged(() => BackupEnabled);
            }
        }

        public AmpTypes AmpType
        {
            get { return _ampType; }
            set
            {
                if (_ampType == value) return;
                _ampType = value;
                RaisePropertyChanged(() => AmpType);
            }
        }

        public override string DisplayString
        {
            get { return "Slot " + SlotNumber.ToString(CultureInfo.InvariantCulture); }
        }

        public void ParseModel(Model.AmpSlot model)
        {
            SlotNumber = model.ID;
            CardNumChannels = model.NumChannels;
            IsLineDriver = model.IsLineDriver;
            BackupEnabled = model.BackupEnabled;
            if (model.AmpType.HasValue)
                AmpType = model.AmpType.Value;
        }

        public void ApplyToModel(Model.AmpSlot model)
        {
            model.ID = SlotNumber;
            model.NumChannels = CardNumChannels;
            model.IsLineDriver = IsLineDriver;
            model.BackupEnabled = BackupEnabled;
            model.AmpType = AmpType;
        }

        public IAmpSlot Clone()
        {
            return (IAmpSlot)MemberwiseClone();
        }

        public override void BeginEdit()
        {
            if (_beforeEdit == null) _beforeEdit = (AmpSlot)MemberwiseClone();
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (_beforeEdit != null)
            {
                BackupEnabled = _beforeEdit.BackupEnabled;
                AmpType = _beforeEdit.AmpType;
                _beforeEdit = null;
            }
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            _beforeEdit = null;
            base.EndEdit();
        }
    }
}
