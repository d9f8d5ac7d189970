/*
 * Holds the editable state of a scroll box that belongs to a button: its title, its width, six
 * colour records, the list of scroll items and the selected item. Each colour is also exposed as a
 * WPF brush for binding. An unset title, width or colour is filled with a fixed default the first
 * time it is read. ParseModel copies a model object into this instance and ApplyToModel writes it
 * back, with each item using its own ParseModel and ApplyToModel. Clone reuses that round trip so
 * the copy gets its own items, and changes to the item collection refresh the summary text in
 * ScrollItemText.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Validators;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ModelTemplates = Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528
{
    [CustomValidation(typeof(MicScrollBoxValidator), "ValidateMicScrollBox")]
    public class Mic528ScrollBox : EvvofenViewModelBase, IMic528ScrollBox
    {
        #region Private Fields

        /// <summary>
        /// Reference to one of the items in scrollItems; Clone remaps it to the matching copy.
        /// </summary>
        private IMic528ScrollItem currentlySelectedScrollItem;
        private Mic528ColorRecord itemBackgroundColor;
        private Mic528ColorRecord itemTextColor;
        /// <summary>
        /// When non-null, this is always a collection created by this class with
        /// scrollItems_CollectionChanged attached, never a list handed in by a caller.
        /// </summary>
        private ObservableCollection<IMic528ScrollItem> scrollItems;
        private Mic528ColorRecord selectedItemBackgroundColor;
        private Mic528ColorRecord selectedItemTextColor;
        private Mic528ColorRecord titleBackgroundColor;
        private Mic528ColorRecord titleTextColor;
        /// <summary>
        /// Starts empty, so the first read of Title substitutes the default text.
        /// </summary>
        private String title = "";
        /// <summary>
        /// Null until Width is first read or set; a null read becomes 250.
        /// </summary>
        private Int32? width;

        #endregion Private Fields

        
        #region Constructors

        /// <summary>
        /// Keeps the owning button as given, without a null check; nothing else is initialised, so
        /// every other value comes from its lazy default until it is set or parsed.
        /// </summary>
        public Mic528ScrollBox(IMic528Button parentButton)
        {
            this.ParentButton = parentButton;
        }

        #endregion Constructors

        #region Public Properties

        public IMic528ScrollItem CurrentlySelectedScrollItem
        {
            get
            {
                return this.currentlySelectedScrollItem;
            }
            set
            {
                // There is no check that the value is one of ScrollItems, and the notification is
                // raised even when the same item is set again.
                this.currentlySelectedScrollItem = value;
                this.RaisePropertyChanged(
                    () => this.CurrentlySelectedScrollItem);
            }
        }
        public IMic528Button ParentButton
        {
            get;
            private set;
        }

        #endregion Public Properties

        #region Public Methods

        public IMic528ScrollBox Clone()
        {
            // MemberwiseClone is shallow: the clone shares the colour records and parent button,
            // so the scroll items are copied into a collection of its own, with its own handler.
            Mic528ScrollBox clone = (Mic528ScrollBox)this.MemberwiseClone();
            // When the collection was never created, the clone keeps a null field and builds its
            // own empty one on first read.
            if (null != this.scrollItems)
            {
                clone.scrollItems = new ObservableCollection<IMic528ScrollItem>();
                foreach (IMic528ScrollItem si in this.scrollItems)
                {
                    // Each item is written to a fresh model object and parsed back into a new item
                    // parented to the clone, so edits to the copy do not reach the original's
                    // items.
                    ModelTemplates.Mic528ScrollItem msi = new ModelTemplates.Mic528ScrollItem();
                    si.ApplyToModel(msi);
                    Mic528ScrollItem copy = new Mic528ScrollItem(clone);
                    copy.ParseModel(msi);
                    clone.scrollItems.Add(copy);
                    // Selection is matched by reference; if the selected item is not in the list,
                    // the clone keeps pointing at the original's item.
                    if (si == this.currentlySelectedScrollItem)
                        clone.currentlySelectedScrollItem = copy;
                }
                // Attached after the loop, so the adds above raise no ScrollItemText
                // notifications; the handler belongs to the clone, so later changes refresh the
                // clone rather than the original.
                clone.scrollItems.CollectionChanged += clone.scrollItems_CollectionChanged;
            }
            return clone;
        }

        #endregion Public Methods

        #region DisplayString-Encapsulation

        /// <summary>
        /// UI-View Interpretation of the object
        /// </summary>
        public override String DisplayString
        {
            get
            {
                return this.Title;
            }
        }

        #endregion DisplayString-Encapsulation

        #region Title-Encapsulation

        public String Title
        {
            get
            {
                // A blank or whitespace title, including a null set by ParseModel, is replaced
                // with the default in the field itself, without a change notification.
                if (String.IsNullOrWhiteSpace(this.title))
                {
                    this.title = "Scroll Box";
                }
                return this.title;
            }
            set
            {
                this.title = value;
                this.RaisePropertyChanged(
                    () => this.Title);
                // DisplayString returns Title, so its bindings must be told as well.
                this.RaisePropertyChanged(
                    () => this.DisplayString);
            }
        }

        #endregion Title-Encapsulation

        #region Width-Encapsulation

        public Int32? Width
        {
            get
            {
                // Stores 250 in the field on the first read while it is unset, so Width never
                // returns null and ApplyToModel always writes a width; setting null and reading
                // again gives 250.
                return this.width ?? (this.width = 250);
            }
            set
            {
                this.width = value;
                this.RaisePropertyChanged(
                    () => this.Width);
            }
        }

        #endregion Width-Encapsulation

        public Mic528ColorRecord TitleBackgroundColor
        {
            get
            {
                // Stores a default record from Mic528Colors when unset; later reads return that
                // stored record.
                return this.titleBackgroundColor ?? (this.titleBackgroundColor = Mic528Colors.GetColor(0xd0));
            }
            set
            {
                this.titleBackgroundColor = value;
                this.RaisePropertyChanged(
                  () => this.TitleBackgroundColor);
                // The brush is derived from the colour, so its binding must refresh too.
                this.RaisePropertyChanged(
                  () => this.TitleBackgroundBrush);
            }
        }

        public System.Windows.Media.Brush TitleBackgroundBrush
        {
            get
            {
                // Reading the property first fills the field with its default, so the field used
                // below is set whenever this check passes; a new brush is built on every read.
                return this.TitleBackgroundColor != null
                ?
                new System.Windows.Media.SolidColorBrush(this.titleBackgroundColor.RealColor)
                :
                null;
            }
        }

        public Mic528ColorRecord ItemBackgroundColor
        {
            get
            {
                return this.itemBackgroundColor ?? (this.itemBackgroundColor = Mic528Colors.GetColor(0x0f));
            }
            set
            {
                this.itemBackgroundColor = value;
                this.RaisePropertyChanged(
                  () => this.ItemBackgroundColor);
                this.RaisePropertyChanged(
                  () => this.ItemBackgroundBrush);
            }
        }

        public System.Windows.Media.Brush ItemBackgroundBrush
        {
            get
            {
                // Same pattern as the title brush: the property read fills the field with its
                // default before the field is used.
                return this.ItemBackgroundColor != null
                ?
                new System.Windows.Media.SolidColorBrush(this.itemBackgroundColor.RealColor)
                :
                null;
            }
        }

        public Mic528ColorRecord SelectedItemBackgroundColor
        {
            get
            {
                return this.selectedItemBackgroundColor ?? (this.selectedItemBackgroundColor = Mic528Colors.GetColor(0x9d));
            }
            set
            {
                this.selectedItemBackgroundColor = value;
                this.RaisePropertyChanged(
                  () => this.SelectedItemBackgroundColor);
                this.RaisePropertyChanged(
                  () => this.SelectedItemBackgroundBrush);
            }
        }

        public System.Windows.Media.Brush SelectedItemBackgroundBrush
        {
            get
            {
                return this.SelectedItemBackgroundColor != null
                ?
                new System.Windows.Media.SolidColorBrush(this.selectedItemBackgroundColor.RealColor)
                :
                null;
            }
        }

        public Mic528ColorRecord TitleTextColor
        {
            get
            {
                return this.titleTextColor ?? (this.titleTextColor = Mic528Colors.GetColor(0x0f));
            }
            set
            {
                this.titleTextColor = value;
                this.RaisePropertyChanged(
                  () => this.TitleTextColor);
                this.RaisePropertyChanged(
                  () => this.TitleTextBrush);
            }
        }

        public System.Windows.Media.Brush TitleTextBrush
        {
            get
            {
                return this.TitleTextColor != null
                ?
                new System.Windows.Media.SolidColorBrush(this.titleTextColor.RealColor)
                :
                null;
            }
        }

        public Mic528ColorRecord ItemTextColor
        {
            get
            {
                return this.itemTextColor ?? (this.itemTextColor = Mic528Colors.GetColor(0x10));
            }
            set
            {
                this.itemTextColor = value;
                this.RaisePropertyChanged(
                  () => this.ItemTextColor);
                this.RaisePropertyChanged(
                  () => this.ItemTextBrush);
            }
        }

        public System.Windows.Media.Brush ItemTextBrush
        {
            get
            {
                return this.ItemTextColor != null
                ?
                new System.Windows.Media.SolidColorBrush(this.itemTextColor.RealColor)
                :
                null;
            }
        }

        public Mic528ColorRecord SelectedItemTextColor
        {
            get
            {
                return this.selectedItemTextColor ?? (this.selectedItemTextColor = Mic528Colors.GetColor(0x10));
            }
            set
            {
                this.selectedItemTextColor = value;
                this.RaisePropertyChanged(
                  () => this.SelectedItemTextColor);
                this.RaisePropertyChanged(
                  () => this.SelectedItemTextBrush);
            }
        }

        public System.Windows.Media.Brush SelectedItemTextBrush
        {
            get
            {
                return this.SelectedItemTextColor != null
                ?
                new System.Windows.Media.SolidColorBrush(this.selectedItemTextColor.RealColor)
                :
                null;
            }
        }

        public IList<IMic528ScrollItem> ScrollItems
        {
            get
            {
                // Created lazily so callers can add items without assigning a list first; the
                // getter therefore never returns null.
                if (null == this.scrollItems)
                {
                    this.scrollItems = new ObservableCollection<IMic528ScrollItem>();
                    this.scrollItems.CollectionChanged += scrollItems_CollectionChanged;
                }
                return this.scrollItems;
            }
            set
            {
                // Reference comparison: assigning back the collection this getter returned does
                // nothing, while any other list, even one with equal contents, replaces it.
                if (value != this.scrollItems)
                {
                    // Detach from the old collection so its later changes no longer refresh this
                    // object.
                    if (null != this.scrollItems)
                        this.scrollItems.CollectionChanged -= scrollItems_CollectionChanged;
                    // The given items are copied into a new collection, so later changes to the
                    // caller's list are not observed; null stays null until the next read
                    // recreates an empty collection.
                    this.scrollItems = value != null ? new ObservableCollection<IMic528ScrollItem>(value) : null;
                    if (null != this.scrollItems)
                        this.scrollItems.CollectionChanged += scrollItems_CollectionChanged;
                    this.RaisePropertyChanged(
                      () => this.ScrollItems);
                }
            }
        }

        public String ScrollItemText
        {
            get
            {
                // Example: six items give the resource text followed by " (6 items)", while five
                // or fewer give their texts on separate lines, and no items give an empty string.
                if (this.ScrollItems.Count > 5)
                {
                    return ApplicationStrings.ScrollBox + " (" + this.ScrollItems.Count.ToString() + " items)";
                }
                else
                    return
                        String.Join(Environment.NewLine, this.ScrollItems.Select(si => si.Text));
            }
        }
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // Exposes each scroll item to the base class as an object owned by this box.
                if (null != this.ScrollItems)
                    foreach (IMic528ScrollItem si in this.ScrollItems)
                        yield return si;
            }
        }

        /// <summary>
        /// Any add, remove, move, replace or reset changes the summary, so its binding is
        /// refreshed.
        /// </summary>
        private void scrollItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.RaisePropertyChanged(
                  () => this.ScrollItemText);
        }

        #region IModelParser<Mic528ScrollBox> Members

        public void ApplyToModel(ModelTemplates.Mic528ScrollBox model)
        {
            // Reading the colour properties substitutes defaults for unset colours, so when the
            // default lookup yields a record the model receives that default id instead of being
            // left untouched.
            if (null != this.ItemBackgroundColor)
                model.ItemBackgroundColorID = this.ItemBackgroundColor.EVVOFENColor;
            if (null != this.ItemTextColor)
                model.ItemTextColorID = this.ItemTextColor.EVVOFENColor;
            if (null != this.ScrollItems)
            {
                // Each item is written to a fresh model object; the list keeps the order of
                // ScrollItems and replaces the model's list entirely.
                List<ModelTemplates.Mic528ScrollItem> sil = new List<ModelTemplates.Mic528ScrollItem>();
                foreach (IMic528ScrollItem si in this.ScrollItems)
                {
                    ModelTemplates.Mic528ScrollItem msi = new ModelTemplates.Mic528ScrollItem();
                    si.ApplyToModel(msi);
                    sil.Add(msi);
                }
                model.ScrollItems = sil;
            }
            if (null != this.SelectedItemBackgroundColor)
                model.SelectedItemBackgroundColorID = this.SelectedItemBackgroundColor.EVVOFENColor;
            if (null != this.SelectedItemTextColor)
                model.SelectedItemTextColorID = this.SelectedItemTextColor.EVVOFENColor;
            // Title and Width go through their getters, so blank or missing values are written as
            // the defaults.
            model.Title = this.Title;
            if (null != this.TitleBackgroundColor)
                model.TitleBackgroundColorID = this.TitleBackgroundColor.EVVOFENColor;
            if (null != this.TitleTextColor)
                model.TitleTextColorID = this.TitleTextColor.EVVOFENColor;
            model.Width = this.Width;
        }

        public void ParseModel(ModelTemplates.Mic528ScrollBox model)
        {
            // A missing colour id leaves the current colour, or its lazy default, in place.
            if (model.ItemBackgroundColorID.HasValue)
                this.ItemBackgroundColor = Mic528Colors.GetColor(model.ItemBackgroundColorID.Value);
            if (model.ItemTextColorID.HasValue)
                this.ItemTextColor = Mic528Colors.GetColor(model.ItemTextColorID.Value);
            // A null list in the model keeps the current items, while an empty list clears them.
            if (null != model.ScrollItems)
            {
                IList<IMic528ScrollItem> sil = new List<IMic528ScrollItem>();
                foreach (ModelTemplates.Mic528ScrollItem msi in model.ScrollItems)
                {
                    // New items are parented to this box; the ScrollItems setter then copies the
                    // list into an observed collection.
                    Mic528ScrollItem si = new Mic528ScrollItem(this);
                    si.ParseModel(msi);
                    sil.Add(si);
                }
                this.ScrollItems = sil;
            }
            if (model.SelectedItemBackgroundColorID.HasValue)
                this.SelectedItemBackgroundColor = Mic528Colors.GetColor(model.SelectedItemBackgroundColorID.Value);
            if (model.SelectedItemTextColorID.HasValue)
                this.SelectedItemTextColor = Mic528Colors.GetColor(model.SelectedItemTextColorID.Value);
            // Title and Width are always taken from the model, and a null or blank value reverts
            // to the default on the next read.
            this.Title = model.Title;
            if (model.TitleBackgroundColorID.HasValue)
                this.TitleBackgroundColor = Mic528Colors.GetColor(model.TitleBackgroundColorID.Value);
            if (model.TitleTextColorID.HasValue)
                this.TitleTextColor = Mic528Colors.GetColor(model.TitleTextColorID.Value);
            this.Width = model.Width;
        }

        #endregion
    }
}
