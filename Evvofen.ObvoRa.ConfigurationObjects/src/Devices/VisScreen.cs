/*
 * View model for one screen of a sign-display device, exposing its messages, per-category alert
 * images, IDs and geometry for editing. ParseModel fills it from a Model.VisScreen and
 * ApplyToModel writes it back, converting unset image IDs to and from 0 and the unsigned sizes to
 * and from int. Several getters fill in defaults when read: at least one message, one alert entry
 * per system category, and sign, zone and display IDs worked out from this screen's position among
 * its owners' screens. BeginEdit keeps a Clone snapshot that CancelEdit restores and EndEdit
 * drops, and both forward the call to each message and alert entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling"), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public class VisScreen : EvvofenViewModelBase, IVisScreen
    {
        /// <summary>
        /// Assigning the empty list goes through the setter, which copies it into an
        /// ObservableCollection and hooks the change handler; the first read of VisScreenMessages
        /// then adds one default message.
        /// </summary>
        public VisScreen(IVisScreenOwner owner)
        {
            Owner = owner;
            VisScreenMessages = new List<IVisScreenMessage>();
        }

        /// <summary>
        /// IDs given here stop the getters from computing them later from the screen's position.
        /// </summary>
        public VisScreen(IVisScreenOwner owner, int signid, int zoneid, int displayid)
            : this(owner)
        {
            SignID = signid;
            ZoneID = zoneid;
            DisplayID = displayid;
        }

        /// <summary>
        /// Reading both properties here has side effects: a default message is added if the list is
        /// empty, and alert entries are created for any system category that has none.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                if (VisScreenMessages != null)
                {
                    foreach (var visScreenMessage in VisScreenMessages)
                    {
                        yield return visScreenMessage;
                    }
                }

                // Yield device alert images
                if (AlertImageEntries != null)
                {
                    foreach (var devAlert in AlertImageEntries)
                    {
                        yield return devAlert;
                    }
                }
            }
        }

        [Hidden]
        public override string DisplayString
        {
            // Reading the three IDs may compute and store them for the first time through
            // GetScreenIndex or GetDisplayIndex.
            get
            {
                return string.Format("Sign: {0}, Zone: {1}, Display: {2}", SignID, ZoneID, DisplayID);
            }
        }

        [Hidden]
        public IVisScreenOwner Owner { get; private set; }

        [Hidden]
        public string VisScreenMessageString
        {
            get
            {
                // One URL per line; the change handler raises a change for this property whenever
                // the message collection changes.
                return string.Join(Environment.NewLine, VisScreenMessages.Select(s => s.MessageURL));
            }
        }


        [Hidden]
        public ICommand AddMessageCommand
        {
            get { return _addMessageCommand ?? (_addMessageCommand = new RelayCommand(addMessage_Execute)); }
        }

        private RelayCommand _addMessageCommand;

        [Hidden]
        public ICommand RemoveMessageCommand
        {
            get
            {
                // The can-execute check needs a selection and at least two messages, so the
                // command can never remove the last message, which keeps the NotEmpty rule on
                // VisScreenMessages.
                return _removeMessageCommand ?? (_removeMessageCommand = new RelayCommand(
                    removeMessage_Execute,
                    () => CurrentlySelectedMessage != null && VisScreenMessages?.Count > 1));
            }
        }

        private RelayCommand _removeMessageCommand;

        [Hidden]
        public IVisScreenMessage CurrentlySelectedMessage
        {
            get { return _currentlySelectedMessage; }

            set
            {
                if (_currentlySelectedMessage != value)
                {
                    _currentlySelectedMessage = value;
                    RaisePropertyChanged(() => CurrentlySelectedMessage);

                    // The null check matters because the command exists only after
                    // RemoveMessageCommand has first been read.
                    _removeMessageCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        private IVisScreenMessage _currentlySelectedMessage;

        #region Properties
        
        [AllValid]
        [NotEmpty]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Messages")]
        public IList<IVisScreenMessage> VisScreenMessages
        {
            get
            {
                // The backing field is null only if null was assigned through the setter; a
                // collection created here has no change handler hooked.
                if (_visScreenMessages == null)
                {
                    _visScreenMessages = new ObservableCollection<IVisScreenMessage>();
                }

                if (!_visScreenMessages.Any())
                {
                    // Make sure a message always exists
                    _visScreenMessages.Add(new VisScreenMessage(this));
                }

                return _visScreenMessages;
            }

            set
            {
                // The setter never keeps the caller's list: it copies it into a new
                // ObservableCollection, so later changes to the caller's list are not seen, and it
                // moves the change handler from the old collection to the new one.
                if (_visScreenMessages != value)
                {
                    if (_visScreenMessages != null)
                    {
                        _visScreenMessages.CollectionChanged -= visScreenMessages_CollectionChanged;
                    }

                    _visScreenMessages = value != null ? new ObservableCollection<IVisScreenMessage>(value) : null;

                    if (_visScreenMessages != null)
                    {
                        _visScreenMessages.CollectionChanged += visScreenMessages_CollectionChanged;
                    }

                    RaisePropertyChanged(() => VisScreenMessages);
                }
            }
        }

        private ObservableCollection<IVisScreenMessage> _visScreenMessages;

        [AllValid]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "AlertImages")]
        public IList<IDeviceAlertImageEntry> AlertImageEntries
        {
            get
            {
                // Owner must not be null here. Entries are only added, never removed, so an entry
                // for a category the system no longer has stays in the list.
                var sys = Owner.ParentSystem;

                if (sys != null)
                {
                    // Iterate this systems list of alert categories
                    foreach (var cat in sys.AlertImageCategories)
                    {
                        // Make sure we have an image for this category
                        if (_alertImageEntries.Count(c => c.CategoryID == cat.ID) == 0)
                        {
                            // A new entry starts with no image ID.
                            var entry = new DeviceAlertImageEntry(Owner.ParentSystem, cat.ID, null);
                            _alertImageEntries.Add(entry);
                        }
                    }
                }

                return _alertImageEntries;
            }

            set
            {
                if (_alertImageEntries != null)
                {
                    _alertImageEntries = value != null ? new List<IDeviceAlertImageEntry>(value) : null;

                    RaisePropertyChanged(() => AlertImageEntries);
                }
            }
        }

        private List<IDeviceAlertImageEntry> _alertImageEntries = new List<IDeviceAlertImageEntry>();
        
        #region SignID
       
        [Required]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "SignID")]
        [Resettable]
        public int? SignID
        {
            // The sign ID and the zone ID both default to the same position index from
            // GetScreenIndex. The result is stored, so it is computed once and is not recomputed
            // when the screen list changes.
            get { return _signID ?? (_signID = GetScreenIndex()); }

            set
            {
                // Unlike Top and the other sizes, the three ID setters raise the change event even
                // when the value is unchanged.
                _signID = value;
                RaisePropertyChanged(() => SignID);
            }
        }

        private int? _signID;

        #endregion

        #region ZoneID

        [Required]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "ZoneID")]
        [Resettable]
        public int? ZoneID
        {
            get { return _zoneID ?? (_zoneID = GetScreenIndex()); }

            set
            {
                _zoneID = value;
                RaisePropertyChanged(() => ZoneID);
            }
        }

        private int? _zoneID;

        #endregion

        #region DisplayID

        [Required]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "DisplayID")]
        [Resettable]
        public int? DisplayID
        {
            get { return _displayID ?? (_displayID = GetDisplayIndex()); }

            set
            {
                _displayID = value;
                RaisePropertyChanged(() => DisplayID);
            }
        }

        private int? _displayID;

        #endregion

        #region Top

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Top")]
        [Resettable]
        public int Top
        {
            get
            {
                // An unset value reads as 0; the first assignment, even of 0, counts as a change
                // because null is compared with the new value.
                if (!_top.HasValue)
                {
                    _top = 0;
                }

                return _top.Value;
            }
            set
            {
                if (_top != value)
                {
                    _top = value;
                    RaisePropertyChanged(() => Top);
                }
            }
        }

        private int? _top;

        #endregion

        #region Left

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Left")]
        [Resettable]
        public int Left
        {
            get
            {
                if (!_left.HasValue)
                {
                    _left = 0;
                }

                return _left.Value;
            }
            set
            {
                if (_left != value)
                {
                    _left = value;
                    RaisePropertyChanged(() => Left);
                }
            }
        }

        private int? _left;

        #endregion

        #region Width

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Width")]
        [Resettable]
        public uint Width
        {
            get
            {
                if (!_width.HasValue)
                {
                    // Default width when none has been set or parsed; Height defaults to 768 the
                    // same way.
                    _width = 1360;
                }

                return _width.Value;
            }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    RaisePropertyChanged(() => Width);
                }
            }
        }

        private uint? _width;

        #endregion

        #region Height

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Width")]
        [Resettable]
        public uint Height
        {
            get
            {
                if (!_height.HasValue)
                {
                    _height = 768;
                }

                return _height.Value;
            }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    RaisePropertyChanged(() => Height);
                }
            }
        }

        private uint? _height;

        #endregion

        #endregion

        /// <summary>
        /// Snapshot from Clone taken by the first BeginEdit; while it is non-null, later BeginEdit
        /// calls take no new snapshot.
        /// </summary>
        private IVisScreen beforeEdit;

        /// <summary>
        /// Holds the original message instances, not clones, so CancelEdit puts back the same
        /// objects, which then undo their own changes.
        /// </summary>
        private List<IVisScreenMessage> _messagesBeforeEdit;

        public int NextMessageID()
        {
            // Adding 0 to the IDs makes the result at least 1, also when every ID is negative. For
            // example, IDs 3 and 7 give 8.
            return VisScreenMessages.Select(msg => msg.ID).Concat(new[] { 0 }).Max() + 1;
        }

        public void ApplyToModel(Model.VisScreen model)
        {
            // Set each of the child objects
            if (VisScreenMessages != null)
            {
                var messages = new List<Model.VisScreenMessage>();

                foreach (var viewModelVisScreenMessage in VisScreenMessages)
                {
                    var msg = new Model.VisScreenMessage();
                    viewModelVisScreenMessage.ApplyToModel(msg);
                    messages.Add(msg);
                }

                model.Messages = messages;
            }

                // Set alert images
            if (AlertImageEntries != null)
            {
                // ToDictionary throws ArgumentException if two entries share a CategoryID. An
                // entry with no image ID is stored as 0, and ParseModel turns 0 back into null.
                model.AlertImageCategoryToImageID = AlertImageEntries.ToDictionary(
                    e => e.CategoryID,
                    e => e.AlertImageID.GetValueOrDefault());
                // An entry without an image maps its category to a null URI string.
                model.AlertImageCategoryToImageUri = AlertImageEntries.ToDictionary(
                    e => e.CategoryID,
                    e => e.Image?.ImageUri.ToString());
            }

            // Set local values
            model.DisplayID = DisplayID;
            // Casting uint to int is unchecked by default, so a size above int.MaxValue becomes
            // negative.
            model.Height = (int)Height;
            model.Left = Left;
            model.SignID = SignID;
            model.Top = Top;
            model.Width = (int)Width;
            model.ZoneID = ZoneID;
        }

        public void ParseModel(Model.VisScreen model)
        {
            // Handle child properties
            if (model.Messages != null)
            {
                var msgs = new List<IVisScreenMessage>();

                foreach (var visScreenMessage in model.Messages)
                {
                    var msg = new VisScreenMessage(this);
                    msg.ParseModel(visScreenMessage);

                    msgs.Add(msg);
                }

                // Goes through the setter, which copies the list into a new observable collection
                // and raises a change.
                VisScreenMessages = msgs;
            }

            // Handle images
            if (model.AlertImageCategoryToImageID != null)
            {
                // A stored image ID of 0 becomes null, the opposite of the conversion in
                // ApplyToModel.
                AlertImageEntries = model.AlertImageCategoryToImageID.Keys.Select(
                    key => new
                    {
                        key,
                        val = model.AlertImageCategoryToImageID[key]
                    }).Select(a => new DeviceAlertImageEntry(Owner.ParentSystem, a.key, a.val == 0 ? (int?)null : a.val)).Cast<IDeviceAlertImageEntry>().ToList();
            }

            // Handle local properties
            DisplayID = model.DisplayID;
            Left = model.Left;
            SignID = model.SignID;
            Top = model.Top;
            // Negative model sizes become positive. Math.Abs throws OverflowException for
            // int.MinValue.
            Width = (uint)Math.Abs(model.Width);
            Height = (uint)Math.Abs(model.Height);
            ZoneID = model.ZoneID;
        }

        public IVisScreen Clone()
        {
            // MemberwiseClone shares Owner, the command fields, the selection and the snapshot
            // fields with this instance; only the two child lists are rebuilt below.
            var newttvs = MemberwiseClone() as VisScreen;

            if (newttvs != null)
            {
                newttvs._alertImageEntries = new List<IDeviceAlertImageEntry>();
                newttvs._alertImageEntries.Clear();
                // The backing field is read directly here, so cloning adds no default alert
                // entries. The messages are read through the getter, which adds a default message
                // if the list is empty.
                foreach (var newImg in _alertImageEntries)
                {
                    newttvs._alertImageEntries.Add(newImg.Clone());
                }

                newttvs._visScreenMessages = new ObservableCollection<IVisScreenMessage>();
                newttvs._visScreenMessages.Clear();

                foreach (var vism in VisScreenMessages)
                {
                    newttvs._visScreenMessages.Add(vism.Clone());
                }

                return newttvs;
            }

            return null;
        }

        public override void BeginEdit()
        {
            base.BeginEdit();

            if (beforeEdit == null)
            {
                beforeEdit = Clone();
                // ToList keeps references to the current message objects, while the snapshot holds
                // cloned copies.
                _messagesBeforeEdit = VisScreenMessages.ToList();

                if (VisScreenMessages != null)
                {
                    foreach (var s in VisScreenMessages)
                    {
                        s.BeginEdit();
                    }
                }

                if (AlertImageEntries != null)
                {
                    foreach (var a in AlertImageEntries)
                    {
                        a.BeginEdit();
                    }
                }
            }
        }

        public override void CancelEdit()
        {
            base.CancelEdit();

            if (beforeEdit != null)
            {
                // Position, size, IDs and the message list are restored from the snapshot.
                // Child items roll back through their own CancelEdit.
                var snapshot = (VisScreen)beforeEdit;
                // The sizes are read through the public getters, so an unset value in the snapshot
                // is restored as its default, such as 0 or 1360.
                Top = beforeEdit.Top;
                Left = beforeEdit.Left;
                Width = beforeEdit.Width;
                Height = beforeEdit.Height;
                // The IDs are read from the snapshot's fields so that an unset ID stays null and
                // is recomputed from this instance's position, not from the clone's. For example,
                // the clone is in no owner's screen list, so its getter would return the total
                // count plus one.
                SignID = snapshot._signID;
                ZoneID = snapshot._zoneID;
                DisplayID = snapshot._displayID;
                VisScreenMessages = _messagesBeforeEdit;

                // The restored list may not hold the selected message, for example one added
                // during the edit, so the selection is cleared.
                if (CurrentlySelectedMessage != null && !VisScreenMessages.Contains(CurrentlySelectedMessage))
                {
                    CurrentlySelectedMessage = null;
                }

                if (VisScreenMessages != null)
                {
                    foreach (var s in VisScreenMessages)
                    {
                        s.CancelEdit();
                    }
                }

                if (AlertImageEntries != null)
                {
                    foreach (var a in AlertImageEntries)
                    {
                        a.CancelEdit();
                    }
                }

                // Clearing the snapshot lets the next BeginEdit take a new one.
                beforeEdit = null;
            }
        }

        public override void EndEdit()
        {
            base.EndEdit();
            // Dropping the snapshot makes changes made since BeginEdit permanent; the children
            // then commit their own edits.
            beforeEdit = null;

            if (VisScreenMessages != null)
            {
                foreach (var s in VisScreenMessages)
                {
                    s.EndEdit();
                }
            }

            if (AlertImageEntries != null)
            {
                foreach (var a in AlertImageEntries)
                {
                    a.EndEdit();
                }
            }
        }

        /// <summary>
        /// Gives this screen's 1-based position among the screens of all TTV owners in the owner
        /// device's list, in list order. For example, with TTV owners holding 2 and 3 screens, the
        /// second screen of the second owner gets 4. If the screen is not found, the result is the
        /// total count plus one, or 1 when there is no device list.
        /// </summary>
        private int GetScreenIndex()
        {
            int index = 1;

            var l = Owner.OwnerDevice?.DeviceList;
            if (l != null)
            {
                foreach (var visScreenOwner in l.OfType<IVisScreenOwner>().Where(d => d.Type == DeviceTypes.TTV))
                {
                    if (visScreenOwner.VisScreens != null)
                    {
                        foreach (var visScreen in visScreenOwner.VisScreens)
                        {
                            if (visScreen == this)
                            {
                                return index;
                            }

                            index++;
                        }
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Gives this screen's 1-based position within its own owner's screens only, or the count
        /// plus one if it is not found.
        /// </summary>
        private int GetDisplayIndex()
        {
            int index = 1;

            if (Owner.VisScreens != null)
            {
                foreach (var visScreen in Owner.VisScreens)
                {
                    if (visScreen == this)
                    {
                        return index;
                    }

                    index++;
                }
            }

            return index;
        }

        private void addMessage_Execute()
        {
            // Adding to the collection fires the change handler; selecting the new message then
            // updates the remove command's state.
            var newMessage = new VisScreenMessage(this) { MessageURL = "http://www.vendor.example" };
            VisScreenMessages.Add(newMessage);
            CurrentlySelectedMessage = newMessage;
        }

        private async void removeMessage_Execute()
        {
            // The deletion is confirmed with the user asynchronously before anything is removed;
            // if the user declines, nothing changes.
            if (CurrentlySelectedMessage is IVisScreenMessage viewModel &&
                await Messages.UserVerifyDeletion(viewModel.DisplayString))
            {
                var i = VisScreenMessages.IndexOf(viewModel);

                VisScreenMessages.Remove(viewModel);

                // Selects the item that moved into the removed slot, or the new last item. For
                // example, removing index 2 of 3 leaves 2 items and selects index Math.Min(2, 1) =
                // 1.
                CurrentlySelectedMessage = VisScreenMessages.Any()
                    ? VisScreenMessages[Math.Min(i, VisScreenMessages.Count - 1)]
                    : null;
            }
        }

        /// <summary>
        /// Also raises a change for the collection property itself, so bindings and validation such
        /// as NotEmpty and AllValid see additions and removals.
        /// </summary>
        private void visScreenMessages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => VisScreenMessages);
            RaisePropertyChanged(() => VisScreenMessageString);
        }
        
        public void SetAlertImageEntry(int categoryID, int? imageid)
        {
            // Only an existing entry for the category is changed in the list; a new entry made
            // here is not added to AlertImageEntries.
            var current = AlertImageEntries.FirstOrDefault(c => c.CategoryID == categoryID)
                          ?? new DeviceAlertImageEntry(Owner.ParentSystem, categoryID, imageid);

            current.AlertImageID = imageid;
        }
    }
}
