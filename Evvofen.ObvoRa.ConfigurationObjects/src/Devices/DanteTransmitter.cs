/*
 * Holds the name and number of a Dante transmitter for editing, tied to the owner supplied at
 * construction. ParseModel pulls both values from a model object through the setters, so change
 * notifications fire. ApplyToModel pushes the same two values back into a model. Clone builds a
 * fresh instance that shares the owner. DisplayString prefixes the name with the owner's display
 * text and is re-announced whenever Name or Number changes.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Resources;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using IDanteTransmitter = Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces.IDanteTransmitter;
using IDanteTransmitterOwner = Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces.IDanteTransmitterOwner;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public class DanteTransmitter : EvvofenViewModelBase, IDanteTransmitter, IModelParser<Model.Devices.DanteTransmitter>
    {
        private string name;
        private int number;

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            // A transmitter has no child view models, so the sequence is empty.
            get { yield break; }
        }

        /// <summary>
        /// The fallback text here is "Unknown Owner". For example, a null owner and Name "Out 2"
        /// give "Unknown Owner: Out 2".
        /// </summary>
        public override string DisplayString => (((IEvvofenViewModelBase) Owner)?.DisplayString ?? "Unknown Owner") + ": " + Name;

        public DanteTransmitter(IDanteTransmitterOwner owner)
        {
            this.Owner = owner;
        }

        /// <summary>
        /// Assigning through the properties means only values that actually differ raise
        /// notifications.
        /// </summary>
        public void ParseModel(Model.Devices.DanteTransmitter model)
        {
            this.Name = model.Name;
            this.Number = model.Number;
        }

        public void ApplyToModel(Model.Devices.DanteTransmitter model)
        {
            model.Name = this.Name;
            model.Number = this.Number;
        }

        /// <summary>Creates a clone of this object.</summary>
        /// <returns>The <see cref="IDanteTransmitter"/>. Not <c>null</c>.</returns>
        public IDanteTransmitter Clone()
        {
            // Number is assigned before Name in the initializer. Both setters run on the new
            // object, which shares this instance's owner.
            return new DanteTransmitter(Owner)
            {
                Number = this.Number,
                Name = this.Name
            };
        }

        /// <summary>Gets the parent that owns this instance of <see cref="DanteTransmitter"/>.</summary>
        /// <value>The owner.</value>
        [Hidden]
        public IDanteTransmitterOwner Owner { get; }
        [Display(ResourceType = typeof (ApplicationStrings), Name = "Name")]
        [Required]
        public string Name
        {
            get { return this.name; }
            set
            {
                // Skipping equal values avoids redundant PropertyChanged events for Name and
                // DisplayString.
                if (this.name != value)
                {
                    this.name = value;
                    RaisePropertyChanged(() => Name);
                    RaisePropertyChanged(() => DisplayString);
                }
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Number")]
        public int Number
        {
            get { return this.number; }
            set
            {
                if (this.number == value) return;
                this.number = value;
                RaisePropertyChanged(() => Number);
                // Even though DisplayString reads only the owner and Name, a Number change still
                // raises it.
                RaisePropertyChanged(() => DisplayString);
            }
        }
    }
}
