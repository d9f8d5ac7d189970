namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
    using Evvofen.ObvoRa.Model.MicTemplates;
    using TouchMicTemplateObject = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract.TouchMicTemplateObject;

    /// <summary>
    /// A <see cref="TouchMicTemplateObject"/> used by administrators to enable or disable functionality for
    /// zone owners.
    /// </summary>
    public class AllZoneAccessCodePicker : TouchMicTemplateObject, IPicker<int, IZone>, IModelParser<TouchMicTemplateZonePicker>
    {
        private IZone currentlySelectedZone;
        private string headerText;

        /// <summary>
        /// Initializes a new instance of the <see cref="AllZoneAccessCodePicker"/> class.
        /// </summary>
        /// <param name="page">
        /// The page this <see cref="TouchMicTemplateObject"/> belongs to.
        /// </param>
        public AllZoneAccessCodePicker(ITouchMicTemplatePage page)
            : base(page)
        {
        }

        /// <summary>
        /// Gets the first zone of each zone owner with an access code.
        /// </summary>
        public IEnumerable<IZone> Objects
        {
            get
            {
                // Devices with a null or zero access code are left out, so every listed owner has
                // a code. The order by access code keeps this list aligned index for index with
                // ObjectIDs. Each owner is assumed to have at least one zone, since First throws
                // on an empty zone list.
                return this.Page?.Parent?.ParentSystem?.DeviceList?
                    .Where(d => d.AccessCode != null && d.AccessCode != 0)
                    .OrderBy(d => d.AccessCode)
                    .OfType<IZoneOwner>()
                    .Select(z => z.Zones.First());
            }
        }

        /// <summary>
        /// Gets the name of the picker including its ID.
        /// </summary>
        public override string DisplayString
        {
            get { return string.Format("Zone Picker {0}", this.ID); }
        }

        /// <summary>
        /// Gets or sets the list of object IDs used for paging.  Should always include the
        /// access codes of all zone owners in the system.  The IDs are used to "page" the
        /// selected object IDs when there are more object IDs than are able to be displayed
        /// on one screen.
        /// </summary>
        public IList<int> ObjectIDs
        {
            get
            {
                // Uses the same filter and order as Objects, so position n here is the access code
                // of the owner whose zone is at position n there. For example, codes 0, 12 and 5
                // become the list 5, 12.
                return this.Page?.Parent?.ParentSystem?.DeviceList?
                    .Where(d => d.AccessCode != null && d.AccessCode != 0 && d is IZoneOwner)
                    .OrderBy(d => d.AccessCode)
                    .Select(d => d.AccessCode.GetValueOrDefault())
                    .ToList();
            }

            // The list is always recomputed from the device list, so assigned values, including
            // those from ParseModel and the items added in Clone, never persist.
            set { }
        }

        /// <summary>
        /// Gets or sets the header text to use at the top of the Zone Configuration Section
        /// </summary>
        public string HeaderText
        {
            get { return this.headerText; }

            set
            {
                if (this.headerText != value)
                {
                    this.headerText = value;
                    this.RaisePropertyChanged(() => this.HeaderText);
                }
            }
        }

        /// <summary>
        /// Gets a string which describes what this object does if it is pressed.
        /// </summary>
        public override string ActionDescription
        {
            get
            {
                // Null zones are skipped so that each destination line names a real zone,
                // tab-indented below the header text.
                return string.Format("Header Text: {1}{0}Destinations: {2}", Environment.NewLine, this.HeaderText, string.Join(Environment.NewLine, (this.Objects ?? Enumerable.Empty<IZone>()).Where(z => z != null).Select(z => "\t" + z.DisplayString)));
            }
        }

        /// <summary>
        /// Generate a config file model from the current view model.
        /// </summary>
        /// <returns>Configuration file model comprising properties of the current view model.</returns>
        public override Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplateObject GenerateModel()
        {
            var model = new TouchMicTemplateZonePicker();
            this.ApplyToModel(model);
            return model;
        }

        /// <summary>
        /// Applies the properties of the current view model instance to the provided model.
        /// </summary>
        /// <param name="model">Model to apply properties to.</param>
        public void ApplyToModel(TouchMicTemplateZonePicker model)
        {
            base.ApplyToModel(model);

            // Null only when the page, system or device list is missing. In that case the model
            // keeps whatever access codes it already held.
            if (this.ObjectIDs != null)
                model.AccessCodes = this.ObjectIDs.ToList();

            // Names come from each zone's owner, so the list lines up with AccessCodes. An owner
            // missing from a zone gives a null entry rather than a shorter list.
            if (this.Objects != null && this.Objects.Any())
                model.ZoneNames = this.Objects.Select(z => z?.Owner?.DisplayString).ToList();

            // This picker is always a single-select zone destination, whatever the base model
            // held.
            model.DestinationType = DestinationType.Zone;
            model.HeaderText = this.HeaderText;
            model.MultiSelect = false;
        }

        /// <summary>
        /// Applies the properties of the provided model to the current view model instance.
        /// </summary>
        /// <param name="model">Model to copy properties from.</param>
        public void ParseModel(TouchMicTemplateZonePicker model)
        {
            base.ParseModel(model);

            // Has no lasting effect, because the ObjectIDs setter ignores its value. The codes
            // always come from the current system.
            if (model.AccessCodes != null)
                this.ObjectIDs = model.AccessCodes.ToList();

            this.HeaderText = model.HeaderText;
        }

        /// <summary>
        /// Gets or sets the currently selected <see cref="IZone"/>.
        /// </summary>
        public IZone CurrentlySelectedObject
        {
            get { return this.currentlySelectedZone; }

            set
            {
                this.currentlySelectedZone = value;
                this.RaisePropertyChanged(() => this.CurrentlySelectedObject);
            }
        }

        /// <summary>
        /// Gets a value indicating that multiple items can be selected.  Always false.
        /// </summary>
        public bool MultiSelect
        {
            get { return false; }
        }

        /// <summary>
        /// Clones the current instance.
        /// </summary>
        /// <returns>A new copy of the current instance.</returns>
        public override ITouchMicTemplateObject Clone()
        {
            AllZoneAccessCodePicker allZonePicker = new AllZoneAccessCodePicker(this.Page)
            {
                Height = this.Height,
                Left = this.Left,
                Top = this.Top,
                Width = this.Width,
                HeaderText = this.HeaderText
            };

            // Each call builds a fresh list, so these additions only reach a temporary copy. The
            // clone derives its codes from the same page anyway.
            foreach (var item in this.ObjectIDs ?? new List<int>())
                allZonePicker.ObjectIDs.Add(item);

            return allZonePicker;
        }

        /// <summary>
        /// Takes a <see cref="Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplateObject" /> and copies its properties to the current instance.
        /// </summary>
        /// <param name="obj">The object to copy properties from.</param>
        public override void ParseModel(Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplateObject obj)
        {
            // A model of any other type becomes null here, and the typed overload then fails when
            // it reads that model.
            this.ParseModel(obj as TouchMicTemplateZonePicker);
        }

        /// <summary>
        /// Returns the model as a string.
        /// </summary>
        /// <returns>The model's header text.</returns>
        public override string ToString()
        {
            return this.HeaderText + " Picker";
        }
    }
}
