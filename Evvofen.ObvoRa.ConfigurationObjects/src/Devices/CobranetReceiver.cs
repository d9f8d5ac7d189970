/*
 * Represents one Cobranet receiver of an owner device as a view model and copies its ID, bundle,
 * channel count and type text to and from a Receiver model. The owner hands out the ID lazily the
 * first time it is read. The type is kept as text and parsed into CobranetReceiverTypes on demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public class CobranetReceiver : EvvofenViewModelBase, ICobranetReceiver, IModelParser<Receiver>
    {
        private int bundle;
        private int id;
        private int numberOfChannels;

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        /// <summary>
        /// The owner supplies new IDs and the display prefix, so DisplayString, and reading ID
        /// while it is still unassigned, both need a non-null owner.
        /// </summary>
        public CobranetReceiver(ICobranetReceiverOwner owner)
        {
            Owner = owner;
        }

        public ICobranetReceiverOwner Owner { get; private set; }

        [Key]
        public int ID
        {
            get
            {
                // Zero marks an unassigned ID. Storing -1 first means that any read of ID while
                // NextReceiverID runs sees -1 and does not ask the owner again.
                if(id == 0)
                {
                    id = -1;
                    id = Owner.NextReceiverID();
                }
                return id;
            }
            set { id = value; }
        }

        public override string DisplayString
        {
            get
            {
                // With an owner shown as "Rack" and ID 3, this gives "Rack - Receiver 3".
                return string.Format("{0} - Receiver {1}", Owner.DisplayString, ID);
            }
        }

        public int Bundle
        {
            get { return bundle; }
            set
            {
                bundle = value;
                RaisePropertyChanged(() => Bundle);
            }
        }

        internal string strType { get; set; }

        public CobranetReceiverTypes Type
        {
            get
            {
                // Parsing ignores case, so "none" is read as None. A null or empty string also
                // gives None, while other text that names no member makes Enum.Parse throw.
                if(!string.IsNullOrEmpty(strType))
                {
                    return (CobranetReceiverTypes)Enum.Parse(typeof(CobranetReceiverTypes), strType, true);
                }
                return CobranetReceiverTypes.None;
            }
            set
            {
                strType = value.ToString();
                RaisePropertyChanged(() => Type);
            }
        }

        public int NumberOfChannels
        {
            get { return numberOfChannels; }
            set
            {
                numberOfChannels = value;
                RaisePropertyChanged(() => NumberOfChannels);
            }
        }

        public ICobranetReceiver Clone()
        {
            return MemberwiseClone() as CobranetReceiver;
        }

        public void ApplyToModel(Receiver model)
        {
            model.ID = ID;
            model.Bundle = Bundle;
            model.NumberOfChannels = NumberOfChannels;
            model.TypeString = strType;
        }

        public void ParseModel(Receiver model)
        {
            ID = model.ID;
            Bundle = model.Bundle;
            NumberOfChannels = model.NumberOfChannels;
            // The type text is stored directly, so unlike Bundle and NumberOfChannels, no change
            // notification is raised for Type.
            strType = model.TypeString;
        }
    }
}
