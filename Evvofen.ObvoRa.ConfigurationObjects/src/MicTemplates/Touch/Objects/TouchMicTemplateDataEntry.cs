/*
 * A touch template object that asks the user for input: it holds a prompt and a flag for numeric
 * entry, along with the position and size kept by its base class. GenerateModel creates a fresh
 * data-entry model and fills it through ApplyToModel, while ParseModel copies a loaded model back
 * through the property setters. Clone builds a separate object on the same page with the same
 * layout and values.
 */
using System.Collections.Generic;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.MicTemplates;
using TouchMicTemplateObject = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract.TouchMicTemplateObject;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects
{
    /// <summary>
    /// The model type shares this class's simple name, so it is written out in full wherever the
    /// model is meant; the short name refers to this view-model class.
    /// </summary>
    public class TouchMicTemplateDataEntry : TouchMicTemplateObject, IModelParser<Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplateDataEntry>
    {
        #region Private Fields

        private bool isNumeric;
        private string prompt;

        #endregion Private Fields

        #region Public Constructors

        public TouchMicTemplateDataEntry(ITouchMicTemplatePage page)
            : base(page)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override string DisplayString
        {
            // The ID followed by the prompt, for example "3: Enter gate".
            get { return string.Format("{0}: {1}", this.ID, this.Prompt); }
        }

        public string Prompt
        {
            get
            {
                return this.prompt;
            }

            set
            {
                // Setting the same prompt again raises no change notifications.
                if (this.prompt != value)
                {
                    this.prompt = value;
                    this.RaisePropertyChanged(() => this.Prompt);
                    // DisplayString is built from Prompt, so bindings to it must refresh too.
                    this.RaisePropertyChanged(() => this.DisplayString);
                }
            }
        }

        public bool IsNumeric
        {
            get
            {
                return this.isNumeric;
            }

            set
            {
                // As with Prompt, a notification is raised only when the value actually changes.
                if (this.isNumeric != value)
                {
                    this.isNumeric = value;
                    this.RaisePropertyChanged(() => this.IsNumeric);
                }
            }
        }

        /// <summary>
        /// Gets every object owned by this model.
        /// This object owns none.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // Nothing is nested under a data entry, so validation and edit calls that walk
                // owned objects stop here.
                yield break;
            }
        }

        public override string ActionDescription
        {
            get
            {
                // The description is fixed and does not include the prompt.
                return "Data Entry";
            }
        }

        #endregion Public Properties

        #region Public Methods

        public override ITouchMicTemplateObject Clone()
        {
            // The copy is built through property setters rather than MemberwiseClone, so it gets
            // its own base-class state and change tracking.
            var tchDataEntry = new TouchMicTemplateDataEntry(this.Page)
            {
                Top = this.Top,
                Left = this.Left,
                Width = this.Width,
                Height = this.Height,
                Prompt = this.Prompt,
                IsNumeric = this.IsNumeric
            };
            return tchDataEntry;
        }

        public override Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplateObject GenerateModel()
        {
            // A new model is filled through ApplyToModel, so the base fields and the two
            // data-entry fields are written in one place.
            var model = new Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplateDataEntry();
            this.ApplyToModel(model);
            return model;
        }

        public void ApplyToModel(Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplateDataEntry model)
        {
            // Base fields such as position and size are written first, then the two data-entry
            // fields.
            base.ApplyToModel(model);
            model.Prompt = this.Prompt;
            model.IsNumeric = this.IsNumeric;
        }

        public void ParseModel(Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplateDataEntry model)
        {
            base.ParseModel(model);
            // Assigning through the setters raises notifications for Prompt and DisplayString
            // whenever the loaded prompt differs from the current one.
            this.Prompt = model.Prompt;
            this.IsNumeric = model.IsNumeric;
        }

        #endregion Public Methods
    }
}
