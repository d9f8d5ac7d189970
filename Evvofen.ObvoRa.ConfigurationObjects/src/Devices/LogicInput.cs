/*
 * Wraps one logic input of a device model for editing, with `ParseModel` copying values in from
 * the model and `ApplyToModel` writing them back. Latch time and supervision are filled with
 * defaults when they are first read. On and off actions are found in the owner's action list by an
 * ID shifted by a device-type offset.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    using Evvofen.GUI.Interfaces;
    using Evvofen.GUI.Tools;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
    using Evvofen.ObvoRa.Model.Devices;
    using Evvofen.ObvoRa.Types;

    using System.Linq.Expressions;

    public class LogicInput : EvvofenViewModelBase, ILogicInput, IModelParser<Model.Devices.LogicInput>
    {
        /// <summary>
        /// Set once by the constructor; when false, `IsSupervised` reads null whatever value was
        /// stored.
        /// </summary>
        private readonly bool _canBeSupervised;
        private string _description;
        private bool? _isSupervised;
        private double? _latchSeconds;

        public LogicInput(ILogicInputOwner owner, bool supervisable)
        {
            this.Owner = owner;
            this._canBeSupervised = supervisable;
        }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects { get { yield break; } }

        public override string DisplayString
        {
            get
            {
                // With a blank description and ID 3, this gives "<owner>: Logic Input 3".
                return string.IsNullOrWhiteSpace(this.Description)
                           ? string.Format("{0}: Logic Input {1}", this.Owner.DisplayString, this.ID)
                           : this.Owner.DisplayString + ": " + this.Description;
            }
        }

        public double? LatchSeconds
        {
            get
            {
                // Reading writes 0 into the field when it is empty, so the getter never returns
                // null and raises no change notice.
                return this._latchSeconds ?? (this._latchSeconds = 0d);
            }

            set
            {
                if (!Equals(this._latchSeconds, value))
                {
                    // Zero or negative values are stored as 0, so -2 becomes 0; null passes
                    // through because `null <= 0` is false.
                    this._latchSeconds = value <= 0 ? 0 : value;
                    this.RaisePropertyChanged(() => this.LatchSeconds);
                }
            }
        }

        public void ParseModel(Model.Devices.LogicInput model)
        {
            this.ID = model.ID;
            this.Description = model.Description;
            this.IsSupervised = model.IsSupervised;
            // A missing model latch becomes 0.
            this.LatchSeconds = model.LatchSeconds ?? 0;
        }

        public void ApplyToModel(Model.Devices.LogicInput model)
        {
            model.ID = this.ID;
            model.Description = this.Description;
            model.IsSupervised = this.IsSupervised;
            // This reverses `ParseModel`: a latch of 0 is written back as null, so null and 0 in
            // the model count as the same.
            model.LatchSeconds = this.LatchSeconds > 0 ? this.LatchSeconds : null;
        }

        public int ID { get; set; }

        public ILogicInputOwner Owner { get; }

        public string Description
        {
            get
            {
                return this._description;
            }

            set
            {
                if (this._description != value)
                {
                    this._description = value;
                    this.RaisePropertyChanged(() => this.Description);
                    // `DisplayString` depends on `Description`, so both change notices are raised.
                    this.RaisePropertyChanged(() => this.DisplayString);
                }
            }
        }

        public bool? IsSupervised
        {
            get
            {
                // When supervision is allowed, an empty value becomes false and is kept in the
                // field.
                return this._canBeSupervised
                           ? this._isSupervised ?? (this._isSupervised = false)
                           : (bool?)null;
            }

            set
            {
                // The value is stored even when supervision is not allowed, but the getter then
                // hides it.
                if (this._isSupervised != value)
                {
                    this._isSupervised = value;
                    this.RaisePropertyChanged(() => this.IsSupervised);
                }
            }
        }

        public VACSAction OnAction
        {
            get
            {
                // The action's logic ID is the input ID plus the offset, so input 2 on a DQV
                // device matches logic ID 18.
                var inputOffset = this.InputOffset();
                return this.Owner.Actions.FirstOrDefault(
                    a => a.LogicID == this.ID + inputOffset && a.LogicState == LogicStates.On);
            }
        }

        public VACSAction OffAction
        {
            get
            {
                return this.Owner.Actions.FirstOrDefault(
                    a => a.LogicID == this.ID + this.InputOffset() && a.LogicState == LogicStates.Off);
            }
        }

        private int InputOffset()
        {
            switch ((this.Owner as IDevice)?.Type)
            {
                case DeviceTypes.DQV: return 16;
                // With 8 logic inputs on the owner, the offset is 24, so input 3 matches logic ID
                // 27.
                case DeviceTypes.NQMx: return 32 - this.Owner.LogicInputs.Count;
            }

            // Owners that are not `IDevice`, and all other device types, use no offset.
            return 0;
        }
    }
}
