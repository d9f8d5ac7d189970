/*
 * Wraps one take of a VACS parent as an editable view model that raises change notifications and
 * copies values to and from a VacsTake model through ParseModel and ApplyToModel. The take's ID is
 * drawn lazily from the parent the first time it is read, and FileName and DisplayString are built
 * from it when no file name or description is set. BeginEdit snapshots the take with Clone,
 * CancelEdit restores the text fields from that snapshot, and EndEdit drops it.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    [CustomValidation(typeof(TakeValidator), "ValidateTake")]
    public class VACSTake : EvvofenViewModelBase, IVacsTake, ISlottable<int>, IModelParser<VacsTake>
    {
        /// <summary>
        /// Snapshot taken by the first BeginEdit of an edit; cleared by both CancelEdit and
        /// EndEdit.
        /// </summary>
        private VACSTake _memento;
        public VACSTake(IVacs parent)
        {
            ParentSystem = parent;
        }
        public VACSTake(IVacs parent, TakeTypes takeType) : this(parent)
        {
            TakeType = takeType;
        }
        
        public TakeTypes TakeType
        {
            get;
            set;
        }
        /// <summary>The take number, which is the take's ID.</summary>
        public int? Take => ID;
        private double volumeAdjustment;
        public double VolumeAdjustment
        {
            get
            {
                return volumeAdjustment;
            }
            set
            {
                volumeAdjustment = value;
                RaisePropertyChanged(() => VolumeAdjustment);
            }
        }
        public IVacs ParentSystem
        {
            get;
            private set;
        }
        private string visualText;
        public string VisualText
        {
            get
            {
                return visualText;
            }
            set
            {
                visualText = value;
                RaisePropertyChanged(() => VisualText);
            }
        }
        private string description = string.Empty;
        public string Description
        {
            get
            {
                // A null assigned through the setter is replaced with an empty string on the next
                // read, so callers never get null back.
                return description ?? (description = string.Empty);
            }
            set
            {
                description = value;
                RaisePropertyChanged(() => Description);
                RaisePropertyChanged(() => DisplayString);
            }
        }
        private float duration;
        public float Duration
        {
            get
            {
                return duration;
            }
            set
            {
                duration = value;
                RaisePropertyChanged(() => Duration);
            }
        }
        private string fileName;
        public string FileName
        {
            get
            {
                // With no explicit name the default is derived from ID, so reading this may
                // trigger ID assignment.
                if (string.IsNullOrEmpty(fileName))
                    return CreateFilename(ID);
                else
                    return fileName;
            }
            set
            {
                fileName = value;
                RaisePropertyChanged(() => FileName);
            }
        }

        private int? id;
        [Key]
        public int ID
        {
            get
            {
                // The ID comes from the parent the first time it is read; without a parent it
                // stays unset and reads as 0.
                if (!id.HasValue && ParentSystem != null)
                {
                    // Storing a value before asking the parent means a read of ID made while
                    // NextTakeID runs sees 0 instead of calling NextTakeID again.
                    id = 0;
                    id = ParentSystem.NextTakeID();
                }
                return id.GetValueOrDefault();
            }
            set
            {
                id = value;
                RaisePropertyChanged(() => ID);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        public override string DisplayString
        {
            get
            {
                // For example, description "Intro" with ID 3 gives "Intro - [Take 3]", and a blank
                // description gives "[Take 3]".
                if (string.IsNullOrWhiteSpace(description))
                    return "[Take " + ID.ToString() + "]";
                else
                    return Description + " - [Take " + ID.ToString() + "]";
            }
        }

        public override void BeginEdit()
        {
            // Only the first call takes the snapshot, so a repeated BeginEdit before the edit ends
            // keeps the values from its start.
            if (_memento == null)
            {
                _memento = (this.Clone() as VACSTake);
            }
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (_memento != null)
            {
                Description = _memento.Description;
                VisualText = _memento.VisualText;
            }
            _memento = null;
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            _memento = null;
            base.EndEdit();
        }

        public void ParseModel(VacsTake takeModel)
        {
            this.Description = takeModel.Description;
            this.ID = (ushort)takeModel.ID;
            // The model's TimeSpan is kept as seconds in a float, e.g. 1.5 seconds becomes 1.5.
            this.Duration = (float)takeModel.Duration.TotalSeconds;
            this.FileName = takeModel.FileName;
            this.VisualText = takeModel.VisualText;
        }

        public void ApplyToModel(VacsTake takeModel)
        {
            takeModel.Description = this.Description;
            takeModel.ID = (ushort)this.ID;
            takeModel.Duration = TimeSpan.FromSeconds(this.Duration);
            // This reads the FileName getter, so a take without an explicit name writes its
            // default name to the model.
            takeModel.FileName = this.FileName;
            takeModel.VisualText = this.VisualText;
        }

        /// <summary>
        /// The ID is zero-padded to four digits, e.g. 42 gives "TAKE0042.wav".
        /// </summary>
        public static string CreateFilename(int id)
        {
            return "TAKE" + id.ToString("0000") + ".wav";
        }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // A take owns no child view models.
                yield break;
            }
        }

        public IVacsTake Clone()
        {
            // A shallow copy: the clone shares the same ParentSystem and takes the current field
            // values, including any assigned id.
            return (this.MemberwiseClone() as VACSTake);
        }
    }
}
