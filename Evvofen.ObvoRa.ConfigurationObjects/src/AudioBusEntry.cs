/*
 * Wraps one audio bus entry for editing: an input/output number, an optional bus number and a
 * description, copied to and from Model.AudioBusEntry by ApplyToModel and ParseModel. BeginEdit
 * stores a shallow clone, CancelEdit writes its description and bus number back through the
 * setters, and EndEdit drops it. The input/output number can be set only by the public constructor
 * or by ParseModel, never by the editing UI.
 */
using System;
using System.Collections.Generic;
using Model= Evvofen.ObvoRa.Model;
using ConfigObjects = Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using COMIM= Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using GUITools= Evvofen.GUI.Tools;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public class AudioBusEntry : GUITools.EvvofenViewModelBase, ConfigObjects.IAudioBusEntry, IModelParser<Model.AudioBusEntry>, COMIM.ICloneable<ConfigObjects.IAudioBusEntry>
    {
        #region CTOR
        /// <summary>
        /// The input/output number is fixed here; the internal constructor leaves it at 0 until
        /// ParseModel sets it.
        /// </summary>
        public AudioBusEntry(ConfigObjects.IAudioBusEntryOwner owner, uint ioNum) : this(owner)
        {
            this.InputOutputNumber = ioNum;
        }
        internal AudioBusEntry(ConfigObjects.IAudioBusEntryOwner owner)
        {
            this.Owner = owner;
        }
        #endregion

        #region Private Data
        /// <summary>
        /// Snapshot taken by the first BeginEdit; null while no edit is open.
        /// </summary>
        private AudioBusEntry _beforeEdit;
        private uint? _busNumber;
        private string _description;
        private uint _inputOutputNumber;
        #endregion

        #region Overrides of ownedobjects
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // Yields nothing, so the entry reports no owned child objects.
                yield break;
            }
        }
        #endregion

        #region Implementation of IAudioBusEntry

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged(() => Description);
                // DisplayString includes the description, so it is raised too; this setter raises
                // both even when the value is unchanged.
                RaisePropertyChanged(() => this.DisplayString);
            }
        }
        public ConfigObjects.IAudioBusEntryOwner Owner { get; }

        /// <summary>
        /// For example input/output number 3 with description "Mic" gives "3: Mic".
        /// </summary>
        public override string DisplayString => 
            $"{this.InputOutputNumber}: {this.Description}";

        /// <summary>
        /// Initialization is outside the UI control of the class.  Set through the config plugin.
        /// </summary>
        public uint InputOutputNumber
        {
            get { return _inputOutputNumber; }
            private set
            {
                _inputOutputNumber = value;
                // Only DisplayString is raised here, not InputOutputNumber itself.
                RaisePropertyChanged(()=>this.DisplayString);
            }
        }

        /// <summary>
        /// The owner property and its collection are named by string, so renaming either member
        /// leaves these strings pointing at nothing.
        /// </summary>
        [UniqueInOwner("Owner", "BusEntries")]
        public uint? BusNumber
        {
            get { return _busNumber; }
            set
            {
                // Setting the same value raises no notification.
                if (_busNumber != value)
                {
                    _busNumber = value;
                    RaisePropertyChanged(()=>BusNumber);
                }
            }
        }
        #endregion

        #region Overrides of EvvofenViewModelBase
        public override void BeginEdit()
        {
            // Only the first BeginEdit takes a snapshot, so repeated calls keep the values from
            // before the first one.
            if (_beforeEdit == null)
            {
                _beforeEdit = this.Clone() as AudioBusEntry;
            }
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (_beforeEdit != null)
            {
                // Restoring goes through the setters so bindings are notified; the input/output
                // number is not restored because editing cannot change it.
                this.Description = _beforeEdit.Description;
                this.BusNumber = _beforeEdit.BusNumber;
            }
            // Cleared even when no snapshot existed, so the next BeginEdit snapshots afresh.
            _beforeEdit = null;
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            _beforeEdit = null;
            base.EndEdit();
        }
        #endregion

        public ConfigObjects.IAudioBusEntry Clone()
        {
            // MemberwiseClone is shallow: the copy shares Owner and the current _beforeEdit
            // reference.
            return this.MemberwiseClone() as AudioBusEntry;
        }

        public void ApplyToModel(Model.AudioBusEntry model)
        {
            model.BusNumber = this.BusNumber;
            model.Description = this.Description;
            model.InputOutputNumber = this.InputOutputNumber;
        }

        public void ParseModel(Model.AudioBusEntry model)
        {
            this.BusNumber = model.BusNumber;
            this.Description = model.Description;
            // Assigned last; together with the constructor this is the only way the number
            // changes.
            this.InputOutputNumber = model.InputOutputNumber;
        }
    }
}
