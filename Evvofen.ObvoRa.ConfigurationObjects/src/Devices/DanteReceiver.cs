/*
 * Holds the name and number of a Dante receiver for editing, attached to the owner passed to the
 * constructor. ParseModel copies both values from a model object through the property setters, and
 * ApplyToModel writes them back to a model. Clone creates a new instance with the same owner and
 * values. A change to Name also refreshes DisplayString, which joins the owner's display text with
 * the name.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Resources;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using IDanteReceiver = Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces.IDanteReceiver;
using IDanteReceiverOwner = Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces.IDanteReceiverOwner;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public class DanteReceiver : EvvofenViewModelBase, IDanteReceiver, IModelParser<Model.Devices.DanteReceiver>
    {
        private string name;
        private int number;

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            // An empty sequence: a receiver owns no child view models.
            get { yield break; }
        }

        public DanteReceiver(IDanteReceiverOwner owner)
        {
            this.Owner = owner;
        }

        /// <summary>
        /// For example, an owner displayed as "Rack A" and Name "In 1" give "Rack A: In 1"; a null
        /// owner, or an owner whose DisplayString is null, gives "Unknown: In 1".
        /// </summary>
        [Hidden]
        public override string DisplayString => (((IEvvofenViewModelBase) Owner)?.DisplayString ?? "Unknown") + ": " + Name;

        /// <summary>Creates a clone of this object.</summary>
        /// <returns>The <see cref="IDanteReceiver"/>. Not <c>null</c>.</returns>
        public IDanteReceiver Clone()
        {
            // The clone keeps the same owner reference. The object initializer runs the setters,
            // so the new instance raises its own change notifications.
            return new DanteReceiver(Owner)
                {
                    Name = this.Name,
                    Number = this.Number
                };
        }

        public void ParseModel(Model.Devices.DanteReceiver model)
        {
            // The setters change and notify only when the value differs, so parsing an identical
            // model raises no events.
            this.Name = model.Name;
            this.Number = model.Number;
        }

        public void ApplyToModel(Model.Devices.DanteReceiver model)
        {
            model.Name = this.name;
            model.Number = this.Number;
        }

        /// <summary>Gets the parent that owns this instance of <see cref="DanteReceiver"/>.</summary>
        /// <value>The owner.</value>
        [Hidden]
        public IDanteReceiverOwner Owner { get; }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "Name")]
        [Required]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // String inequality compares content, so assigning equal text does not re-notify
                // bindings.
                if (this.name != value)
                {
                    this.name = value;
                    RaisePropertyChanged(() => this.Name);
                    // DisplayString is built from Name, so views bound to it must refresh as well.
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
                // Number is not part of DisplayString, so only Number is announced.
                if (this.number == value) return;
                this.number = value;
                RaisePropertyChanged(() => Number);
            }
        }
    }
}
