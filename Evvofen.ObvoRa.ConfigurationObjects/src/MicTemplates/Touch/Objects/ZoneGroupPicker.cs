/*
 * Holds a touch mic-template picker that stores a list of zone group IDs and converts to and from
 * a TouchMicTemplateZonePicker model. The IDs are resolved lazily against the page's parent
 * system's zone groups. The ObjectIDs setter copies the given list into an observable collection
 * and hooks its change event, so any edit re-raises notifications for both ObjectIDs and the
 * derived Objects. GenerateModel fills a fresh model through ApplyToModel, and ParseModel reads
 * IDs and header text back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.MicTemplates;
using TouchMicTemplateObject = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract.TouchMicTemplateObject;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects
{
    public class ZoneGroupPicker :
        TouchMicTemplateObject, 
        IPicker<ushort, IZoneGroup>,
        IModelParser<TouchMicTemplateZonePicker>
    {

        #region ViewModelObject

        /// <summary>
        /// Starts with an empty ID list, so Objects yields nothing and Clone can add to the list
        /// directly.
        /// </summary>
        public ZoneGroupPicker(ITouchMicTemplatePage page):base(page)
        {
            ObjectIDs = new List<ushort>();
        }

        /// <summary>
        /// Owns no child objects, so this is an empty sequence.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }

        #endregion

        #region IPicker Impl.

        /// <summary>
        /// Fixed at true, and ApplyToModel writes MultiSelect = true to the model to match.
        /// </summary>
        public bool MultiSelect
        {
            get { return true; }
        }

        /// <summary>
        /// Yields one entry per ID, in ID order: the first zone group with that ID, or null if none
        /// matches. Duplicate IDs yield the same group twice. If the page, parent, system or
        /// ZoneGroups is null, nothing is yielded.
        /// </summary>
        public IEnumerable<IZoneGroup> Objects
        {
            get
            {
                if (ObjectIDs != null)
                {
                    foreach (var id in ObjectIDs)
                    {
                        if (Page?.Parent?.ParentSystem?.ZoneGroups != null)
                        {
                            yield return Page.Parent.ParentSystem.ZoneGroups.FirstOrDefault(zg => zg.ID == id);
                        }
                    }
                }
            }
        }
         

        public override string DisplayString
        {
            get { return string.Format("Zone Picker {0}", ID); }
        }

        private ObservableCollection<ushort> zoneGroupIDs;
        /// <summary>
        /// The setter stores a copy, so later edits to the caller's list are not seen here. It
        /// unhooks the old collection first, so that collection stops raising notifications.
        /// Assigning null clears the IDs.
        /// </summary>
        public IList<ushort> ObjectIDs
        {
            get { return zoneGroupIDs; }
            set
            {
                if (zoneGroupIDs != value)
                {
                    if (zoneGroupIDs != null)
                    {
                        zoneGroupIDs.CollectionChanged -= ZoneGroupIDs_CollectionChanged;
                    }
                    zoneGroupIDs = value != null ? new ObservableCollection<ushort>(value) : null;
                    if (zoneGroupIDs != null)
                    {
                        zoneGroupIDs.CollectionChanged += ZoneGroupIDs_CollectionChanged;
                    }
                    RaisePropertyChanged(() => ObjectIDs);
                    RaisePropertyChanged(() => Objects);
                }
            }
        }

        private string headerText;

        public string HeaderText
        {
            get { return headerText; }
            set
            {
                if (headerText != value)
                {
                    headerText = value;
                    RaisePropertyChanged(() => HeaderText);
                }
            }
        }

        /// <summary>
        /// The format arguments are out of order: {1} is the header, {0} a newline and {2} the
        /// resolved names, each tab-indented. Unresolved IDs are skipped. For example, header Lobby
        /// with groups A and B gives "Header Text: Lobby", then "Destinations: " followed by a tab
        /// and A, then a tab and B on the next line.
        /// </summary>
        public override string ActionDescription
        {
            get
            {
                return string.Format("Header Text: {1}{0}Destinations: {2}", 
                                     Environment.NewLine,
                                     HeaderText, 
                                     string.Join(Environment.NewLine,
                                                 from z in Objects
                                                 where z != null
                                                 select "\t" + z.DisplayString));
            }
        }

        public override Model.MicTemplates.TouchMicTemplateObject GenerateModel()
        {
            var model = new Model.MicTemplates.TouchMicTemplateZonePicker();
            ApplyToModel(model);

            return model;
        }

        public void ApplyToModel(TouchMicTemplateZonePicker model)
        {
            base.ApplyToModel(model);

            // IDs are widened to int for the model. Names are written only when Objects yields
            // something; otherwise the model keeps its previous names.
            if (ObjectIDs != null) model.ZoneGroupIDs = ObjectIDs.Select(i => (int) i).ToList();
            if (Objects != null && Objects.Any())
            {
                model.ZoneGroupNames = (from z in Objects
                                        where z != null
                                        select z.DisplayString).ToList();
            }
            model.DestinationType = DestinationType.ZoneGroup;
            model.HeaderText = HeaderText;
            model.MultiSelect = true;
        }

        public void ParseModel(TouchMicTemplateZonePicker model)
        {
            base.ParseModel(model);

            if (model.ZoneGroupIDs != null)
            {
                // The IDs are narrowed back to ushort. In an unchecked context, values outside
                // 0–65535 wrap, so 65536 becomes 0. If the model has no ID list, the current IDs
                // are kept.
                ObjectIDs = (from i in model.ZoneGroupIDs select (ushort) i).ToList();
            }

            // Always overwritten, even with null.
            HeaderText = model.HeaderText;
        }

        #endregion

        private IZoneGroup currentlySelectedZoneGroup;
        /// <summary>
        /// Raises a change notification on every set, even when the value is the same.
        /// </summary>
        public IZoneGroup CurrentlySelectedObject
        {
            get { return currentlySelectedZoneGroup; }
            set
            {
                currentlySelectedZoneGroup = value;
                RaisePropertyChanged(() => CurrentlySelectedObject);
            }
        }

    #region ICloneable<ITouchMicTemplateObject> Members

        public override ITouchMicTemplateObject Clone()
        {
            var zoneGroupPicker = new ZoneGroupPicker(Page) {
                Height = this.Height,
                Left = this.Left,
                Top = this.Top,
                Width = this.Width,
                HeaderText = this.HeaderText,
            };

            // Each Add fires the new picker's collection-changed handler, which raises
            // notifications on the clone.
            foreach (var objID in ObjectIDs)
            {
                zoneGroupPicker.ObjectIDs.Add(objID);
            }

            return zoneGroupPicker;
        }

        /// <summary>
        /// Objects is derived from the IDs, so both notifications are raised for any add, remove or
        /// replace.
        /// </summary>
        private void ZoneGroupIDs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => ObjectIDs);
            RaisePropertyChanged(() => Objects);
        }

        #endregion

        /// <summary>
        /// The `as` cast passes null to the typed overload when the model is of another type.
        /// </summary>
        public override void ParseModel(Model.MicTemplates.TouchMicTemplateObject obj)
        {
            ParseModel(obj as TouchMicTemplateZonePicker);
        }

        /// <summary>
        /// For example, header Lobby gives "Lobby Picker".
        /// </summary>
        public override string ToString()
        {
            return HeaderText + " Picker";
        }

    }
}
