using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight;
using ImageTools;
using System.Linq.Expressions;
using Evvofen.ObvoRa.ConfigurationObjects.Helpers;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
using System.Windows.Media;
using Evvofen.ObvoRa.Model.MicTemplates;
using TouchMicTemplateObject = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract.TouchMicTemplateObject;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.Types;
using System.Collections.ObjectModel;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects
{
    public class TouchMicTemplateIconPanel : TouchMicTemplateObject, IIconPanel, IModelParser<Model.MicTemplates.TouchMicTemplateIconPanel>
    {

        #region Private Fields

        ObservableCollection<IActionIcon> icons;
        Color? iconTextColor;

        #endregion

        #region Overrides

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // If this object has child objects, return them for checking in the base (IEvvofenViewModelBase).
                if (Icons != null)
                {
                    foreach (IActionIcon icon in Icons)
                        yield return icon;
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// This is the collection of icons for the icon panel.
        /// </summary>
        public IList<IActionIcon> Icons
        {
            get { return icons; }
            set
            {
                if (icons != value)
                {
                    // The incoming list is copied into a new ObservableCollection, so later
                    // changes to the caller's list do not reach this panel, and the reference
                    // check above always sees a new instance after a set with a non-null value.
                    // Null is kept as null, so readers must check for it.
                    icons = value == null ? null : new ObservableCollection<IActionIcon>(value);
                    RaisePropertyChanged(() => Icons);
                }
            }
        }

        /// <summary>
        /// The color of the text in the icons.
        /// </summary>
        public Color IconTextColor
        {
            // An unset colour falls back to opaque ARGB (255, 26, 26, 26) and that default is
            // stored on first read, so later reads and saves return the same value.
            get { return iconTextColor ?? (iconTextColor = Color.FromArgb(255, 26, 26, 26)).Value; }
            set
            {
                if (iconTextColor != value)
                {
                    this.iconTextColor = value;
                    this.RaisePropertyChanged(() => IconTextColor);
                    this.RaisePropertyChanged(() => IconTextBrush);

                    // The font colors on the child icons must be changed too.
                    if (Icons != null)
                        foreach (IActionIcon icon in Icons)
                        {
                            // The notifications are raised through the IEvvofenViewModelBase
                            // interface so the child icons re-read their colour and brushes from
                            // this panel after a change.
                            IEvvofenViewModelBase listItemViewModel = icon;
                            listItemViewModel.RaisePropertyChanged("IconTextColor");
                            listItemViewModel.RaisePropertyChanged("IconTextBrush");
                            listItemViewModel.RaisePropertyChanged("LabelBrush");
                        }
                }
            }
        }
        
        /// <summary>
        /// Returns the brush for the icon text color.
        /// </summary>
        public Brush IconTextBrush
        {
            // Note that SolidColorBrush is immutable, so making a new one every time this property is called is totally valid.
            get { return new SolidColorBrush(IconTextColor); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TouchMicTemplateIconPanel(ITouchMicTemplatePage parentPage)
            : base (parentPage)
        {
            Icons = new List<IActionIcon>();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Override of base method so it won't say it's an object.
        /// </summary>
        public override string DisplayString
        {
            get { return string.Format("Icon Panel {0}", ID); }
        }

        public override string ToString()
        {
            return "Icon Panel";
        }

        /// <summary>
        /// Describes the icons held by this panel.
        /// </summary>
        public override string ActionDescription
        {
            get
            {
                StringBuilder val = new StringBuilder();
                val.Append("Icons: ");

                // This loop assumes Icons is not null; the property setter accepts null, which
                // would throw here.
                foreach (IActionIcon tempIcon in Icons)
                {
                    switch (tempIcon.IconType)
                    {
                        case (IconVisualTypes.GenericFund):
                            val.Append("Generic Web Page: ");
                            val.Append(tempIcon.TargetUrl + Environment.NewLine);
                            break;
                        case (IconVisualTypes.SecureCamera):
                            val.Append("Security Camera: ");
                            // The refresh rate is formatted with the invariant culture so the text
                            // does not depend on the user's locale.
                            val.Append(tempIcon.TargetUrl + ", Refresh Rate: " + tempIcon.RefreshMs.ToString(CultureInfo.InvariantCulture) + Environment.NewLine);
                            break;
                        // A null IconType is listed as "Undefined", while any other unlisted type
                        // adds nothing to the description.
                        case null:
                            val.Append("Undefined" + Environment.NewLine);
                            break;
                        default:
                            break;
                    }
                }

                return val.ToString();
            }
        }

        /// <summary>
        /// THis method generates a model to contain this objects values.
        /// </summary>
        /// <returns>The model that should be used to create a MIC file.</returns>
        public override Model.MicTemplates.TouchMicTemplateObject GenerateModel()
        {
            Model.MicTemplates.TouchMicTemplateIconPanel returnValue = new Model.MicTemplates.TouchMicTemplateIconPanel();
            this.ApplyToModel(returnValue);
            return returnValue;
        }

        /// <summary>
        /// This method parses the values in this object into the model.
        /// </summary>
        /// <param name="model">The model to be loaded with this object's values.</param>
        public void ApplyToModel(Model.MicTemplates.TouchMicTemplateIconPanel model)
        {
            base.ApplyToModel(model);

            // When Icons is null, neither the icon list nor the text colour is written to the
            // model.
            if (Icons != null)
            {
                List<Model.MicTemplates.TouchMicTemplateActionIcon> tempIconModels = new List<Model.MicTemplates.TouchMicTemplateActionIcon>();
                foreach (IActionIcon p in Icons)
                {
                    Model.MicTemplates.TouchMicTemplateActionIcon tempModel = new Model.MicTemplates.TouchMicTemplateActionIcon();
                    p.ApplyToModel(tempModel);
                    tempIconModels.Add(tempModel);
                }

                model.Icons = tempIconModels;

                model.IconTextColor = ColorSerializer.SerializeColor(this.IconTextColor);
            }
        }

        public void ParseModel(Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplateIconPanel model)
        {
            base.ParseModel(model);

            // When the model has no icon list, the current icons and text colour are left
            // unchanged.
            if (model.Icons != null)
            {
                List<ActionIcon> iconList = new List<ActionIcon>();
                foreach (Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplateActionIcon aik in model.Icons)
                {
                    var tempObj = new ActionIcon(this);
                    tempObj.ParseModel(aik);
                    iconList.Add(tempObj);
                }

                // The colour is set before the icons are replaced, so the change notifications
                // reach the old icons rather than the new ones.
                this.IconTextColor = ColorSerializer.DeserializeColor(model.IconTextColor);

                Icons = new ObservableCollection<IActionIcon>(iconList);
            }
        }

        public override void ParseModel(Model.MicTemplates.TouchMicTemplateObject obj)
        {
            // A model of another type becomes null after the "as" cast, and the typed overload
            // then fails on the null model.
            ParseModel(obj as Model.MicTemplates.TouchMicTemplateIconPanel);
        }

        public override ITouchMicTemplateObject Clone()
        {
            // Position, size, IconTextColor and icons are copied.
            TouchMicTemplateIconPanel clone = new TouchMicTemplateIconPanel(Page)
            {
                Height = this.Height,
                Left = this.Left,
                Top = this.Top,
                Width = this.Width,
                IconTextColor = this.IconTextColor
            };

            // The constructor already created an empty list; clearing it makes sure the clone
            // holds only copies of this panel's icons.
            clone.Icons.Clear();
            foreach(IActionIcon icon in Icons)
            {
                // Each icon must implement ICloneable<IActionIcon>, or this cast throws. The
                // copies come from each icon's own Clone, so their parent reference is whatever
                // that method sets, not necessarily the clone.
                clone.Icons.Add(icon.Clone());
            }

            return clone;
        }
        #endregion

    }
}
