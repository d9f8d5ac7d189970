/*
 * View model for a tone template: a name, an identifier, a tag colour and an observable list of
 * tones, with commands to add and delete tones. It watches both the tone collection and each
 * tone's PropertyChanged, so any change to a tone or to the list is re-raised as a change of
 * Tones. ParseModel fills it from a model object and ApplyToModel writes it back. Clone builds a
 * copy with fresh tones and an unassigned identifier, and BeginEdit keeps that copy as the
 * snapshot for CancelEdit. Identifiers come lazily from the owner on first read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules
{
    public class ToneTemplate : EvvofenViewModelBase, IToneTemplate
    {
        #region Private Fields

        private ITone _currentlySelectedTone;
        private int? _id;
        private string _name;
        private Color _tagColor;
        private ObservableCollection<ITone> _tones;
        /// <summary>
        /// Clone taken at the start of an edit; null when no edit is open.
        /// </summary>
        private IToneTemplate _beforeEdit;
        #endregion

        #region Public Properties

        /// <summary>
        /// Exposes each tone as an owned child.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                if (Tones != null)
                {
                    foreach (var tone in Tones)
                    {
                        yield return tone;
                    }
                }
            }
        }

        public ToneTemplate(IToneTemplateOwner owner)
        {
            // Uses the application's PrimaryBrightColor resource when it exists, otherwise
            // transparent. Application.Current is null outside a running WPF application.
            if (Application.Current != null && Application.Current.Resources.Contains("PrimaryBrightColor"))
                TagColor = (Color) Application.Current.Resources["PrimaryBrightColor"];
            else
                TagColor = Colors.Transparent;
            // The setter wraps the list in an ObservableCollection, so AddTone and the collection
            // handlers work on that wrapper.
            Tones = new List<ITone>();
            Owner = owner;
            // The commands are built after Tones and Owner are set.
            RebuildCommands();
        }

        #endregion
        public override string DisplayString
        {
            get { return string.Format("Tone Template {0}", ID); }
        }

        public IToneTemplateOwner Owner { get; private set; }

        public Color TagColor
        {
            get { return this._tagColor; }
            set
            {
                // Moving from transparent to a colour forces full opacity: setting #80112233 on a
                // transparent tag stores #FF112233. In every other case the value is kept as
                // given, alpha included.
                if (this._tagColor == Colors.Transparent && value != Colors.Transparent)
                    this._tagColor = Color.FromArgb(0xFF, value.R, value.G, value.B);
                else
                    _tagColor = value;
                // TagBrush is null while the tag is transparent.
                TagBrush = TagColor != Colors.Transparent ? new SolidColorBrush(_tagColor) : null;
                RaisePropertyChanged(() => TagColor);
                RaisePropertyChanged(() => TagBrush);
            }
        }
        public Brush TagBrush { get; private set; }
        public ICommand AddToneCommand { get; private set; }
        public ICommand DeleteToneCommand { get; private set; }

        public int ID
        {
            get
            {
                // The identifier is assigned once, on first read. _id is set to 0 before asking
                // the owner, so any read of ID during GetNextToneTemplateID returns 0 instead of
                // asking again.
                if (!this._id.HasValue)
                {
                    _id = 0;
                    _id = Owner.GetNextToneTemplateID();
                }
                return _id.Value;
            }
            private set
            {
                this._id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                this._name = value;
                RaisePropertyChanged(() => Name);
            }
        }
        public IVacs ParentSystem
        {
            get { return Owner?.ParentSystem; }
        }

        public int NextToneId()
        {
            // Seeding with 0 gives 1 for an empty list; tones with IDs 3 and 7 give 8.
            return new[] {0}.Concat(Tones.Select(tone => tone.ID)).Max() + 1;
        }

        public ITone CurrentlySelectedTone
        {
            get { return this._currentlySelectedTone; }
            set
            {
                // Assigning the same reference is ignored, so there is no notification and no
                // command refresh.
                if (this._currentlySelectedTone == value) return;
                this._currentlySelectedTone = value;
                // After notifying, the delete command's CanExecute is re-queried, since it depends
                // on a tone being selected.
                RaisePropertyChanged(() => CurrentlySelectedTone);
                (DeleteToneCommand as RelayCommand)?.RaiseCanExecuteChanged();
            }
        }

        public IList<ITone> Tones
        {
            get { return this._tones; }
            private set
            {
                if (this._tones == value) return;
                // Detaches from the old collection and its tones so they no longer raise Tones
                // changes on this template.
                if (this._tones != null)
                {
                    _tones.CollectionChanged -= TonesOnCollectionChanged;
                    foreach (var tone in this._tones)
                    {
                        tone.PropertyChanged -= ToneOnPropertyChanged;
                    }
                }
                // An ObservableCollection is kept as is, so the caller's instance is shared. Any
                // other list is copied, so later changes to that list are not seen here.
                this._tones = value as ObservableCollection<ITone> ?? new ObservableCollection<ITone>(value);
                if (this._tones != null)
                {
                    _tones.CollectionChanged += TonesOnCollectionChanged;
                    foreach (var tone in this._tones)
                    {
                        tone.PropertyChanged += ToneOnPropertyChanged;
                    }
                }
            }
        }

        private void ToneOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RaisePropertyChanged(() => Tones);
        }

        private void TonesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Keeps the per-tone subscriptions in step with added and removed tones before
            // re-raising Tones.
            if (notifyCollectionChangedEventArgs.OldItems != null)
            {
                foreach (ITone tone in notifyCollectionChangedEventArgs.OldItems)
                {
                    tone.PropertyChanged -= ToneOnPropertyChanged;
                }
            }
            if (notifyCollectionChangedEventArgs.NewItems != null)
            {
                foreach (ITone tone in notifyCollectionChangedEventArgs.NewItems)
                {
                    tone.PropertyChanged += ToneOnPropertyChanged;
                }
            }
            RaisePropertyChanged(() => Tones);
        }

        private void RebuildCommands()
        {
            AddToneCommand = new RelayCommand(AddTone);
            // Delete is enabled only while a tone is selected.
            DeleteToneCommand = new RelayCommand(DeleteTone, () => CurrentlySelectedTone != null);
        }

        public IToneTemplate Clone()
        {
           // MemberwiseClone copies every field, including the tag colour and the owner; the steps
           // below replace what must not be shared.
           ToneTemplate other = (ToneTemplate) MemberwiseClone();

            if (other == null) return null;
            // Clearing the id makes the copy draw a new identifier from the owner on first read.
            other._id = null;
            other.Tones = new List<ITone>();
            other.RebuildCommands();
            other.Tones.Clear();
            foreach (var tone in Tones)
            {
                // Tones are rebuilt owned by the copy, copying only the listed fields; the tone ID
                // is not among them.
                var newTone = new Tone(other)
                {Name = tone.Name, IsEnabled = tone.IsEnabled, TakeID = tone.TakeID, ChimeID = tone.ChimeID, Time = tone.Time, ZoneGroupID = tone.ZoneGroupID};
                other.Tones.Add(newTone);
            }
            return other;
        }

        public void ParseModel(Model.ToneSchedules.ToneTemplate model)
        {
            Name = model.Name;
            // ID is set through the private setter, so the owner is not asked for one.
            ID = model.ID;
            if (!string.IsNullOrWhiteSpace(model.TagColor))
            {
                // The colour must be eight hex digits in AARRGGBB order once '#' is removed:
                // "#FF3366CC" gives A 255, R 0x33, G 0x66, B 0xCC. Fewer digits make Substring
                // throw, and non-hex digits make byte.Parse throw.
                var str = model.TagColor.Replace("#", string.Empty);
                var a = byte.Parse(str.Substring(0, 2), NumberStyles.HexNumber);
                var r = byte.Parse(str.Substring(2, 2), NumberStyles.HexNumber);
                var g = byte.Parse(str.Substring(4, 2), NumberStyles.HexNumber);
                var b = byte.Parse(str.Substring(6, 2), NumberStyles.HexNumber);
                TagColor = Color.FromArgb(a, r, g, b);
            }

            // A null tone list leaves the current tones untouched. Otherwise each model tone
            // becomes a new Tone owned by this template, and the new list replaces Tones
            // wholesale.
            if (model.Tones != null)
            {
                var tones = new List<ITone>();
                foreach (var t in model.Tones)
                {
                    var tone = new Tone(this);
                    tone.ParseModel(t);
                    tones.Add(tone);
                }
                Tones = tones;
            }
        }
        #region IEditableObject Impl

        public override void BeginEdit()
        {
            base.BeginEdit();
            // Only the first BeginEdit takes a snapshot; nested calls keep the existing one.
            if (_beforeEdit == null)
            {
                _beforeEdit = Clone();
            }
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            // Only Name is copied back from the snapshot. The snapshot is then released, so the
            // next BeginEdit takes a fresh one.
            if (_beforeEdit != null)
            {
                Name = _beforeEdit.Name;
                _beforeEdit = null;
            }
        }

        public override void EndEdit()
        {
            base.EndEdit();
            _beforeEdit = null;
        }
        #endregion

        public void ApplyToModel(Model.ToneSchedules.ToneTemplate model)
        {
            model.Name = Name;
            // Reading ID here may allocate one from the owner if none was set.
            model.ID = ID;
            // A transparent tag leaves the model's existing TagColor as it was.
            if (TagColor != Colors.Transparent)
            {
                model.TagColor = string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", TagColor.A, TagColor.R, TagColor.G,
                    TagColor.B);
            }
            if (Tones != null)
            {
                var toneModels = new List<Model.ToneSchedules.Tone>(Tones.Count);
                // Iterates a copy of the list, so model tones are written in list order.
                foreach (var t in Tones.ToList())
                {
                    var toneModel = new Model.ToneSchedules.Tone();
                    t.ApplyToModel(toneModel);
                    toneModels.Add(toneModel);
                }
                model.Tones = toneModels;
            }
        }

        #region Command Implementations

        private void AddTone()
        {
            // The new tone is selected at once, which also enables DeleteToneCommand.
            var newTone = new Tone(this) {Name = "New Event"};
            Tones.Add(newTone);
            CurrentlySelectedTone = newTone;
        }

        private void DeleteTone()
        {
            if (CurrentlySelectedTone != null)
            {
                // Removal goes through the collection handler, which unsubscribes the tone; the
                // selection itself is not cleared.
                Tones.Remove(CurrentlySelectedTone);
            }
        }

        #endregion

    }
}
