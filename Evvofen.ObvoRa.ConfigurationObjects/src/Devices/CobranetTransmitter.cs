/*
 * Represents one Cobranet transmitter of an owner device as an editable view model and copies it
 * to and from a Transmitter model. The type is kept as text and parsed on demand. While the type
 * is None, Bundle and NumberOfChannels read as 0 whatever their fields hold, and the Type setter
 * zeroes them. BeginEdit keeps one snapshot that CancelEdit restores through the setters, and the
 * owner hands out the ID lazily on first read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Windows.Controls;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    [CustomValidation(typeof(TransmitterValidator), "ValidateTransmitter")]
    public class CobranetTransmitter : EvvofenViewModelBase, ICobranetTransmitter, IModelParser<Transmitter>
    {
        private CobranetTransmitter _beforeEdit;
        private int _bundle;
        private int _id;
        private int _numberOfChannels;

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        public CobranetTransmitter(ICobranetTransmitterOwner owner)
        {
            Owner = owner;
        }

        public override string DisplayString
        {
            get { return string.Format("{0}: Transmitter {1}", Owner.DisplayString, ID); }
        }

        public ICobranetTransmitterOwner Owner { get; private set; }


        [Key]
        public int ID
        {
            get
            {
                // Zero means unassigned. Storing -1 while NextTransmitterID runs means that a read
                // of ID during that call does not request another.
                if(_id == 0)
                {
                    _id = -1;
                    _id = Owner.NextTransmitterID();
                }
                return _id;
            }
            set { _id = value; }
        }

        public int Bundle
        {
            get
            {
                // This only masks the field: a bundle set while the type is None is kept and
                // reappears once another type is chosen.
                return Type == CobranetTransmitterTypes.None ? 0 : _bundle;
            }
            set
            {
                _bundle = value;
                RaisePropertyChanged(() => Bundle);
            }
        }

        /// <summary>
        /// A transmitter is active unless its type is Unused, None or Disabled.
        /// </summary>
        public bool IsActive => Type != CobranetTransmitterTypes.Unused && Type != CobranetTransmitterTypes.None && Type != CobranetTransmitterTypes.Disabled;

        public CobranetTransmitterTypes Type
        {
            get
            {
                if(!string.IsNullOrEmpty(TypeString))
                {
                    CobranetTransmitterTypes type;
                    // Case is ignored; null, empty or unrecognised text all give the enum's
                    // default value.
                    return Enum.TryParse(TypeString, true, out type) ? type : default(CobranetTransmitterTypes);
                }
                return default(CobranetTransmitterTypes);
            }
            set
            {
                // Zeroing both fields here means a later switch to another type starts from 0
                // instead of the old values. All three notifications follow because the Bundle and
                // NumberOfChannels getters depend on Type.
                if(value == CobranetTransmitterTypes.None)
                {
                    Bundle = 0;
                    NumberOfChannels = 0;
                }
                TypeString = value.ToString();
                RaisePropertyChanged(() => Type);
                RaisePropertyChanged(() => NumberOfChannels);
                RaisePropertyChanged(() => Bundle);
            }
        }

        public int NumberOfChannels
        {
            get
            {
                return Type == CobranetTransmitterTypes.None ? 0 : _numberOfChannels;
            }
            set
            {
                // Compares against the raw field, not the masked getter, so writing 0 while the
                // type is None still clears a non-zero field.
                if(_numberOfChannels != value)
                {
                    _numberOfChannels = value;
                    RaisePropertyChanged(() => NumberOfChannels);
                }
            }
        }

        internal string TypeString { get; set; }

        public ICobranetTransmitter Clone()
        {
            return MemberwiseClone() as CobranetTransmitter;
        }

        public override void BeginEdit()
        {
            base.BeginEdit();
            if(_beforeEdit == null)
            {
                _beforeEdit = MemberwiseClone() as CobranetTransmitter;
            }
        }

        public override void EndEdit()
        {
            base.EndEdit();
            _beforeEdit = null;
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            // The snapshot is read through its own getters, so for a snapshot whose type was None,
            // the channel count and bundle come back as 0.
            if(_beforeEdit != null)
            {
                NumberOfChannels = _beforeEdit.NumberOfChannels;
                Type = _beforeEdit.Type;
                Bundle = _beforeEdit.Bundle;
            }
            _beforeEdit = null;
        }

        public void ApplyToModel(Transmitter model)
        {
            // Reading ID here may allocate one from the owner. Bundle and NumberOfChannels are
            // written as masked, so a None transmitter exports 0 for both, while TypeString is
            // copied as raw text.
            model.ID = ID;
            model.Bundle = Bundle;
            model.NumberOfChannels = NumberOfChannels;
            model.TypeString = TypeString;
        }

        public void ParseModel(Transmitter model)
        {
            // Bundle and NumberOfChannels are assigned before TypeString and land in their fields
            // whatever the incoming type is. TypeString is set directly, so no notification is
            // raised for Type.
            ID = model.ID;
            Bundle = model.Bundle;
            NumberOfChannels = model.NumberOfChannels;
            TypeString = model.TypeString;
        }
    }
}
