/*
 * A view model for one entry in an MS528 template's text table. It pairs a fixed default text with
 * an editable text that loads from and saves to the model. The constructors chain: the parent is
 * stored first, then the ID and default, then Text starts as the default unless a text is given.
 * The model round trip carries only ID and Text.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using GalaSoft.MvvmLight;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528
{
    public class Mic528TextTableEntry : EvvofenViewModelBase, IMic528TextTableEntry, IModelParser<Evvofen.ObvoRa.Model.MicTemplates.Mic528TextTableEntry>, ICloneable<IMic528TextTableEntry>
    {
        [Key]
        public int ID { get; set; }
        /// <summary>
        /// DefaultText can only be set by a constructor. The parent-only constructor leaves it null
        /// and ID at 0.
        /// </summary>
        public string DefaultText { get; }
        public override string DisplayString
        {
            get
            {
                // ID 7 with default "Hello" gives "7 - Hello".
                return string.Format("{0} - {1}", ID, DefaultText);
            }
        }
        public IMic528Template ParentTemplate { get; }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                return Enumerable.Empty<IEvvofenViewModelBase>();
            }
        }

        public string Text { get; set; }

        public Mic528TextTableEntry(IMic528Template parentTemplate, int id, string defaultText)
            : this(parentTemplate)
        {
            ID = id;
            DefaultText = defaultText;
            Text = DefaultText;
        }
        public Mic528TextTableEntry(IMic528Template parentTemplate, int id, string defaultText, string text)
            : this(parentTemplate, id, defaultText)
        {
            Text = text;
        }
        public Mic528TextTableEntry(IMic528Template parentTemplate)
        {
            ParentTemplate = parentTemplate;
        }

        public void ApplyToModel(Evvofen.ObvoRa.Model.MicTemplates.Mic528TextTableEntry model)
        {
            model.ID = ID;
            model.Text = Text;
        }

        public void ParseModel(Evvofen.ObvoRa.Model.MicTemplates.Mic528TextTableEntry model)
        {
            // DefaultText is not in the model, so a parsed entry keeps the default it was
            // constructed with.
            ID = model.ID;
            Text = model.Text;
        }
        public IMic528TextTableEntry Clone()
        {
            // The clone is built through the constructor, which sets Text to the default, and then
            // the initializer copies the current Text over it.
            return new Mic528TextTableEntry(ParentTemplate, ID, DefaultText) { Text = Text };
        }
    }
}
