/*
 * Holds one editable MS528 microphone station template as a view model: its description, keypad
 * and lock settings, default colors, an observable button list and a table of numbered display
 * texts. A new instance starts with a built-in text table and an empty button list. ParseModel and
 * ApplyToModel copy these settings from or to the model-layer template, building child button and
 * text entry view models that take this template as their owner. BeginEdit snapshots the state
 * with cloned buttons so that CancelEdit can put it back. Each change inside the current button
 * collection bumps ButtonChangeID, which gives bindings a property change to react to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Validators;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528
{
	[CustomValidation(typeof(TemplateValidator), "ValidateTemplate")]
	public class Mic528Template : EvvofenViewModelBase, IMic528Template, IModelParser<Model.MicTemplates.Mic528Template>, ICloneable<IMic528Template>
	{
		#region Private Properties

		/// <summary>
		/// Stays null until the DefaultButtonColor property is first read or set; the getter then
		/// creates and caches a default color.
		/// </summary>
		private Mic528ColorRecord defaultButtonColor;
		private Mic528ColorRecord defaultTextColor;
		/// <summary>
		/// Zero means no ID has been allocated yet; the ID getter asks the parent system for one on
		/// first read.
		/// </summary>
		private int id;
		private bool isLoaded;
		/// <summary>
		/// Null until set; the LockTimeout getter turns a null into 900 on read.
		/// </summary>
		private int? lockTimeout;

		#endregion Private Properties

		public Mic528Template(IVacs owner)
		{
			// Runs before anything else, so a new template starts with the full default text
			// table; ParseModel and Clone may replace it later.
			BuildTextTable();
			ParentSystem = owner;
			//Was having trouble getting data binding updates, so adding this to force a IList event whenever a new button is added
			buttonList.CollectionChanged += ButtonList_CollectionChanged;
			// Set last, after the list subscription is in place, so listeners see a fully built
			// template.
			IsLoaded = true;
		}

		public IVacs ParentSystem { get; }

		/// <summary>
		/// Returns the unique id of this Template
		/// </summary>
		[Key]
		public int ID
		{
			// The id is set to -1 before NextTemplateID runs, so any read of ID on this template
			// during that call returns -1 instead of calling NextTemplateID again; the result is
			// then cached and later reads skip the call.
			get { if (id == 0) { id = -1; id = ParentSystem.NextTemplateID(); }; return id; }
			set { this.id = value; RaisePropertyChanged(() => ID); }
		}

		public int? LockTimeout
		{
			// A null value is replaced by 900 and stored on read, so setting null makes the next
			// read return 900 again.
			get { return lockTimeout ?? (lockTimeout = 900); }
			set { lockTimeout = value; RaisePropertyChanged(() => LockTimeout); }
		}

		public bool IsLoaded
		{
			get { return isLoaded; }
			set { isLoaded = value; RaisePropertyChanged(() => IsLoaded); }
		}

		#region Optional Mic528Template Properties

		/// <summary>
		/// Created by the field initializer, which runs before the constructor body, so the
		/// constructor can subscribe to it directly.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<IMic528Button> buttonList = new System.Collections.ObjectModel.ObservableCollection<IMic528Button>();
		private int buttonWidth = 96;
		private string description = "New Template";
		private bool enableKeypad = true;
		/// <summary>
		/// Starts at 1 and is nullable; if it is ever set to null, the increments in
		/// ButtonList_CollectionChanged also yield null, since null + 1 is null.
		/// </summary>
		private int? buttonChangeID = 1;
		private System.Collections.ObjectModel.ObservableCollection<IMic528TextTableEntry> textTableEntries = new System.Collections.ObjectModel.ObservableCollection<IMic528TextTableEntry>();
		private IMic528Button currentlySelectedButton;

		/// <summary>
		/// Enables or Disables the Numeric Keypad from being shown
		/// </summary>
		public bool EnableKeypad
		{
			get { return enableKeypad;}
			set
			{
				// Assigning the same value returns early, so no change notification is raised.
				if (enableKeypad == value) return;
				enableKeypad = value;
				RaisePropertyChanged(() => EnableKeypad);
			}
		}

		/// <summary>
		/// User entered description of this template
		/// </summary>
		public string Description
		{
			get { return description; }
			// DisplayString is derived from the description, so it is announced here as well,
			// keeping bound display text in step.
			set { description = value; RaisePropertyChanged(() => Description); RaisePropertyChanged(() => DisplayString);}
		}

		public override string DisplayString
		{
			get
			{
				// A null or empty description falls back to a fixed placeholder name.
				if (!string.IsNullOrEmpty(description))
					return description;
				return "Unknown Template";
			}
		}

		/// <summary>
		/// Sets the number of pixels the buttons are.
		/// </summary>
		public int ButtonWidth
		{
			get { return buttonWidth; }
			set { buttonWidth = value; RaisePropertyChanged(() => ButtonWidth); }
		}

		/// <summary>
		/// Default Color of the Text on the button
		/// </summary>
		public Mic528ColorRecord DefaultTextColor {
			// Created once on first read and cached, so each later read returns the same record
			// until a new one is set.
			get { return defaultTextColor ?? (defaultTextColor = Mic528Colors.GetColor(15)); }
			set { defaultTextColor = value; RaisePropertyChanged(() => DefaultTextColor); }
		}

		/// <summary>
		/// Default Color of the button
		/// </summary>
		public Mic528ColorRecord DefaultButtonColor
		{
			get { return defaultButtonColor ?? (defaultButtonColor = Mic528Colors.GetColor(208)); }
			set { defaultButtonColor = value; RaisePropertyChanged(() => DefaultButtonColor); }
		}

		/// <summary>
		/// List of Mic528 Button objects
		/// </summary>
		[Required]
        public IList<IMic528Button> ButtonList
		{
			get { return buttonList; }
			set
			{
				// The handler moves from the old collection to the new one, so only the current
				// list bumps ButtonChangeID.
				if (buttonList != null)
				{
					buttonList.CollectionChanged -= ButtonList_CollectionChanged;
				}
				// The passed list is copied into a new ObservableCollection, so later changes to
				// the caller's list are not seen here; null is kept as null.
				buttonList = value != null ? new System.Collections.ObjectModel.ObservableCollection<IMic528Button>(value) : null;
				if (buttonList != null)
				{
					buttonList.CollectionChanged += ButtonList_CollectionChanged;
				}
			}
		}

		public IMic528Button CurrentlySelectedButton
		{
			get { return currentlySelectedButton; }
			set
			{
				currentlySelectedButton = value;
				RaisePropertyChanged(() => CurrentlySelectedButton);
			}
		}

		public int NextMicButtonID()
		{
			// Adding 0 to the ID sequence makes an empty list, or one with only negative IDs,
			// yield 1; for button IDs 2 and 5 the result is 6.
			return ButtonList.Select(b => b.ID).Concat(new []{0}).Max() + 1;
		}

		private void ButtonList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Each add, remove, replace, move or clear raises one event, so each one bumps the
			// counter by exactly one.
			ButtonChangeID = ButtonChangeID + 1;
		}

		private void BuildIDs()
		{
			// NextButtonID is called again for each button, so each result includes the IDs
			// already given: for IDs 3, -1, -1 the first -1 becomes 4 and the second becomes 5.
			foreach (var b in ButtonList.Where(b => b.ID == -1))
			{
				b.ID = NextButtonID();
			}
		}

		private int NextButtonID()
		{
			return ButtonList.Select(b => b.ID).Concat(new[] { 0 }).Max() + 1;
		}

		/// <summary>
		/// Increments every time the Button List has a change to it
		/// </summary>
		public int? ButtonChangeID
		{
			get { return buttonChangeID; }
			set { buttonChangeID = value; RaisePropertyChanged(() => ButtonChangeID); }
		}

		#endregion Optional Mic528Template Properties
		
		#region Private Properties

		private Mic528Template beforeEdit;

		#endregion Private Properties

		#region IEditableObject Interface Methods

		public override void BeginEdit()
		{
			base.BeginEdit();
			// MemberwiseClone copies field references, so the snapshot starts out sharing the live
			// button collection.
			beforeEdit = MemberwiseClone() as Mic528Template;

			if (beforeEdit == null)
				return;
			// Gives the snapshot its own collection of cloned buttons, so later edits to the live
			// list or its buttons do not reach the snapshot.
			beforeEdit.ButtonList = new System.Collections.ObjectModel.ObservableCollection<IMic528Button>();
			foreach (var b in ButtonList)
				beforeEdit.ButtonList.Add(b.Clone());
		}
		
		public IMic528Template Clone()
		{
			// The ID is not copied; the clone keeps id 0 and gets a fresh ID from the parent
			// system the first time its ID is read.
			var clone = new Mic528Template(ParentSystem)
			{
				ButtonWidth = ButtonWidth,
				Description = Description,
				DefaultButtonColor = DefaultButtonColor,
				DefaultTextColor = DefaultTextColor,
				EnableKeypad = EnableKeypad,
				LockTimeout = LockTimeout,
				TextTableEntries = new List<IMic528TextTableEntry>(),
                ButtonList = new List<IMic528Button>()
			};
            // These adds go into the ObservableCollection that the ButtonList setter built, so
            // each one bumps the clone's ButtonChangeID.
            foreach (var b in ButtonList)
                clone.ButtonList.Add(b.Clone());

			// Setting TextTableEntries to an empty list above replaced the clone's default table,
			// so its table holds only copies of this template's entries.
			foreach (var txt in TextTableEntries)
				clone.TextTableEntries.Add(txt.Clone());

			Messages.SendStatus("528 Mic Template cloned.  Linked actions are shared between templates.");
			return clone;
		}

		public override void CancelEdit()
		{
			base.CancelEdit();

			// ReSharper disable once CanBeReplacedWithTryCastAndCheckForNull
			if (!(beforeEdit is Mic528Template))
				return;
			// Only the description, the two default colors, the button list and ButtonChangeID are
			// taken from the snapshot.
			Description = beforeEdit.Description;
			DefaultTextColor = beforeEdit.DefaultTextColor;
			DefaultButtonColor = beforeEdit.DefaultButtonColor;
            ButtonList.Clear();
            foreach (var m in beforeEdit.ButtonList)
            {
                // The restored buttons are the clones made in BeginEdit, so they replace the
                // edited button objects rather than rolling them back.
                ButtonList.Add(m);
            }
			ButtonChangeID = beforeEdit.ButtonChangeID;
			beforeEdit = null;
		}
		
		public override void EndEdit()
		{
			base.EndEdit();
			// Dropping the snapshot keeps a later CancelEdit from restoring stale state.
			beforeEdit = null;
		}

		#endregion IEditableObject Interface Methods

		/// <summary>
		/// Updates the Text component of the matching ID in the TextTableEntry list, or creates it.
		/// </summary>
		/// <param name="entryID"></param>
		/// <param name="text"></param>
		private void UpdateTextTableEntryText(int entryID, string text)
		{
			// Only the first entry with this ID is used; any duplicates with the same ID are left
			// unchanged.
			var entry = TextTableEntries.FirstOrDefault(d => d.ID == entryID);
			if (entry == null)
			{
				entry = new Mic528TextTableEntry(this, entryID, text);
				TextTableEntries.Add(entry);
			}
			entry.Text = text;
		}

		/// <summary>
		/// The Mic528Template has to pre-populate the text table to match existing 
		/// </summary>
		public IList<IMic528TextTableEntry> TextTableEntries
		{
			get { return textTableEntries; }
			// Assigning the same list reference is ignored; any other list is copied into a new
			// ObservableCollection, and null is kept as null.
			set { if (textTableEntries != value) { textTableEntries = (value != null) ? new System.Collections.ObjectModel.ObservableCollection<IMic528TextTableEntry>(value) : null; RaisePropertyChanged(() => TextTableEntries); } }
		}

		private void BuildTextTable()
		{
			// IDs are not contiguous: 73 to 76, 102, 2056 and 2057 are not in the table, so
			// lookups must match by ID rather than by position.
			var entries = new System.Collections.ObjectModel.ObservableCollection<IMic528TextTableEntry>()
			{
				new Mic528TextTableEntry(this, 1, "EVVOFEN 528 Mic Station"),
				new Mic528TextTableEntry(this, 2, "Cancel"),
				new Mic528TextTableEntry(this, 3, "Up"),
				new Mic528TextTableEntry(this, 4, "Down"),
				new Mic528TextTableEntry(this, 5, "Select"),
				new Mic528TextTableEntry(this, 6, "Previous"),
				new Mic528TextTableEntry(this, 7, "More"),
				new Mic528TextTableEntry(this, 8, "[2190]"),
				new Mic528TextTableEntry(this, 9, "[2192]"),
				new Mic528TextTableEntry(this, 10, "Back Sp"),
				new Mic528TextTableEntry(this, 11, "Mic Number Not Assigned"),
				new Mic528TextTableEntry(this, 12, "Waiting For Host"),
				new Mic528TextTableEntry(this, 13, "Press Mic Switch"),
				new Mic528TextTableEntry(this, 14, "Press Announce(0) Button"),
				new Mic528TextTableEntry(this, 15, "Release Mic Switch"),
				new Mic528TextTableEntry(this, 16, "Release Announce(0) Button"),
				new Mic528TextTableEntry(this, 17, "Entry Code"),
				new Mic528TextTableEntry(this, 18, "Error! Invalid Code!"),
				new Mic528TextTableEntry(this, 19, "Enter Zone Code"),
				new Mic528TextTableEntry(this, 20, "Error! Invalid Zone Code!"),
				new Mic528TextTableEntry(this, 21, "Enter Numeric Selection (3)"),
				new Mic528TextTableEntry(this, 22, "Error! Invalid Entry!"),
				new Mic528TextTableEntry(this, 23, "Enter Arrival Flight Number"),
				new Mic528TextTableEntry(this, 24, "Error! Invalid Flight Number!"),
				new Mic528TextTableEntry(this, 25, "Enter Flight Number"),
				new Mic528TextTableEntry(this, 26, "Error! Invalid Flight Number!"),
				new Mic528TextTableEntry(this, 27, "Enter Airline Code"),
				new Mic528TextTableEntry(this, 28, "Error! Invalid Airline Code!"),
				new Mic528TextTableEntry(this, 29, "Enter Password"),
				new Mic528TextTableEntry(this, 30, "Error! Invalid Password!"),
				new Mic528TextTableEntry(this, 31, "Enter Old Gate Number"),
				new Mic528TextTableEntry(this, 32, "Error! Invalid Gate Number!"),
				new Mic528TextTableEntry(this, 33, "Enter Gate Number"),
				new Mic528TextTableEntry(this, 34, "Error! Invalid Gate Number!"),
				new Mic528TextTableEntry(this, 35, "Enter Carousel Number"),
				new Mic528TextTableEntry(this, 36, "Error! Invalid Carousel Number!"),
				new Mic528TextTableEntry(this, 37, "Enter New Gate Number"),
				new Mic528TextTableEntry(this, 38, "Error! Invalid Gate Number!"),
				new Mic528TextTableEntry(this, 39, "Enter Beginning Row Number"),
				new Mic528TextTableEntry(this, 40, "Error! Invalid Row Number!"),
				new Mic528TextTableEntry(this, 41, "Enter End Row Number"),
				new Mic528TextTableEntry(this, 42, "Error! Invalid Row Number!"),
				new Mic528TextTableEntry(this, 43, "Enter Arrival Time"),
				new Mic528TextTableEntry(this, 44, "Error! Invalid Arrival Time!"),
				new Mic528TextTableEntry(this, 45, "Enter Departure Time"),
				new Mic528TextTableEntry(this, 46, "Error! Invalid Departure Time!"),
				new Mic528TextTableEntry(this, 47, "Enter Time Of Day"),
				new Mic528TextTableEntry(this, 48, "Error! Invalid Time Of Day!"),
				new Mic528TextTableEntry(this, 49, "Enter Time In Minutes"),
				new Mic528TextTableEntry(this, 50, "Error! Invalid Time In Minutes!"),
				new Mic528TextTableEntry(this, 51, "Enter Reason Code"),
				new Mic528TextTableEntry(this, 52, "Error! Invalid Reason Code!"),
				new Mic528TextTableEntry(this, 53, "Enter Numeric Selection (19)"),
				new Mic528TextTableEntry(this, 54, "Error! Invalid Entry!"),
				new Mic528TextTableEntry(this, 55, "Enter Begin Row Number"),
				new Mic528TextTableEntry(this, 56, "Error! Invalid Row Number!"),
				new Mic528TextTableEntry(this, 57, "Enter End Row Number"),
				new Mic528TextTableEntry(this, 58, "Error! Invalid Row Number!"),
				new Mic528TextTableEntry(this, 59, "Enter Card Color Code"),
				new Mic528TextTableEntry(this, 60, "Error! Invalid Color Code!"),
				new Mic528TextTableEntry(this, 61, "Enter Equipment Code"),
				new Mic528TextTableEntry(this, 62, "Error! Invalid Equipment Code!"),
				new Mic528TextTableEntry(this, 63, "Enter Density"),
				new Mic528TextTableEntry(this, 64, "Error! Invalid Density!"),
				new Mic528TextTableEntry(this, 65, "Enter Schedule"),
				new Mic528TextTableEntry(this, 66, "Error! Invalid Schedule!"),
				new Mic528TextTableEntry(this, 67, "Enter Group"),
				new Mic528TextTableEntry(this, 68, "Error! Invalid Group!"),
				new Mic528TextTableEntry(this, 69, "Enter Numeric Selection (27)"),
				new Mic528TextTableEntry(this, 70, "Error! Invalid Entry!"),
				new Mic528TextTableEntry(this, 71, "Enter Numeric Selection (28)"),
				new Mic528TextTableEntry(this, 72, "Error! Invalid Entry!"),
				new Mic528TextTableEntry(this, 77, "Enter User ID"),
				new Mic528TextTableEntry(this, 78, "Error! Invalid User ID!"),
				new Mic528TextTableEntry(this, 79, "Enter User PIN"),
				new Mic528TextTableEntry(this, 80, "Error! Invalid User PIN!"),
				new Mic528TextTableEntry(this, 81, "Delay Reasons"),
				new Mic528TextTableEntry(this, 82, "Page Local\nConcourse"),
				new Mic528TextTableEntry(this, 83, "Arrival\nMessage"),
				new Mic528TextTableEntry(this, 84, "Next\nDeparture Msg"),
				new Mic528TextTableEntry(this, 85, "Repeat Lst\nDeparture"),
				new Mic528TextTableEntry(this, 86, "Flight\nDelayed"),
				new Mic528TextTableEntry(this, 87, "Flight\nCancelled"),
				new Mic528TextTableEntry(this, 88, "Flight Gate\nChanged"),
				new Mic528TextTableEntry(this, 89, "Flight\nMessages"),
				new Mic528TextTableEntry(this, 90, "General\nMessages"),
				new Mic528TextTableEntry(this, 91, "Term Wide\nPage"),
				new Mic528TextTableEntry(this, 92, "Security\nBreach"),
				new Mic528TextTableEntry(this, 93, "Log\nOut"),
				new Mic528TextTableEntry(this, 94, "1 - Local Weather Cond"),
				new Mic528TextTableEntry(this, 95, "2 - Enroute Weather Cond"),
				new Mic528TextTableEntry(this, 96, "3 - Late Arrival Aircraft"),
				new Mic528TextTableEntry(this, 97, "4 - Air Traffic"),
				new Mic528TextTableEntry(this, 98, "5 - Aircraft Maintenance"),
				new Mic528TextTableEntry(this, 99, "6 - Late Arrival Conn Psngrs"),
				new Mic528TextTableEntry(this, 100, "7 - Delay in Cabin Prep"),
				new Mic528TextTableEntry(this, 101, "8 - Late Arrival Crew"),
				new Mic528TextTableEntry(this, 103, "Enter User ID"),
				new Mic528TextTableEntry(this, 104, "Enter User PIN"),
				new Mic528TextTableEntry(this, 105, "About"),
				new Mic528TextTableEntry(this, 106, "Log In"),
				new Mic528TextTableEntry(this, 107, "Select Delay Message"),
				new Mic528TextTableEntry(this, 108, "Arrival Delay with Time"),
				new Mic528TextTableEntry(this, 109, "Arrival Delay/Unknown Time"),
				new Mic528TextTableEntry(this, 110, "Departure Delay with Time"),
				new Mic528TextTableEntry(this, 111, "Departure Delay/Unknown Time"),
				new Mic528TextTableEntry(this, 112, "Select Cancel Message"),
				new Mic528TextTableEntry(this, 113, "Arrival Cancelled"),
				new Mic528TextTableEntry(this, 114, "Departure Cancelled"),
				new Mic528TextTableEntry(this, 115, "Select Flight Message"),
				new Mic528TextTableEntry(this, 116, "Overbooked Flight"),
				new Mic528TextTableEntry(this, 117, "Carry-on Items"),
				new Mic528TextTableEntry(this, 118, "Limited Carry-on Space"),
				new Mic528TextTableEntry(this, 119, "Standby Passengers"),
				new Mic528TextTableEntry(this, 120, "All Standby Passengers Cleared"),
				new Mic528TextTableEntry(this, 121, "Select Message to Play"),
				new Mic528TextTableEntry(this, 122, "Curbside Parking"),
				new Mic528TextTableEntry(this, 123, "No Smoking in Airport"),
				new Mic528TextTableEntry(this, 124, "Unattended Baggage"),
				new Mic528TextTableEntry(this, 125, "Weather Warning"),
				new Mic528TextTableEntry(this, 126, "Security Breach Messages"),
				new Mic528TextTableEntry(this, 127, "Start \"Checkpoint Closed\""),
				new Mic528TextTableEntry(this, 128, "Start \"Evacuating Airside\""),
				new Mic528TextTableEntry(this, 129, "Stop \"Checkpoint Closed\""),
				new Mic528TextTableEntry(this, 130, "Start \"Checkpoint Re-Opens\""),
				new Mic528TextTableEntry(this, 131, "Start \"While Checkpoint Closed\""),
				new Mic528TextTableEntry(this, 132, "FME Expansion Station Active"),
				new Mic528TextTableEntry(this, 133, "SK Expansion Station Active"),
				new Mic528TextTableEntry(this, 134, "Backup Announcement Active"),
				new Mic528TextTableEntry(this, 135, "Contacting Host"),
				new Mic528TextTableEntry(this, 136, "Add FAS\nLanguage"),
				new Mic528TextTableEntry(this, 137, "Change\nSequence"),
				new Mic528TextTableEntry(this, 138, "Select\nSeq. Step"),
				new Mic528TextTableEntry(this, 139, "Overweight Flight"),
				new Mic528TextTableEntry(this, 140, "International Regulations"),
				new Mic528TextTableEntry(this, 141, "Inoperative Lavatory"),
				new Mic528TextTableEntry(this, 142, "Screening of Aircraft"),
				new Mic528TextTableEntry(this, 2050, "Cancelar"),
				new Mic528TextTableEntry(this, 2051, "Subir"),
				new Mic528TextTableEntry(this, 2052, "Abajo"),
				new Mic528TextTableEntry(this, 2053, "Selecto"),
				new Mic528TextTableEntry(this, 2054, "Previo"),
				new Mic528TextTableEntry(this, 2055, "Más"),
				new Mic528TextTableEntry(this, 2058, "Retroceso")
			};
			// Assigned to the field rather than through the property, so no change notification is
			// raised while the constructor is still running.
			textTableEntries = entries;
		}

#region Parsing

		public void ParseModel(Model.MicTemplates.Mic528Template model)
		{
			Description = model.Description;
			// A null button list in the model leaves the current list unchanged.
			if (model.ButtonList != null)
			{
				var buttons = new List<IMic528Button>();
				foreach (var m in model.ButtonList)
				{
					// Each parsed button takes this template as its owner.
					Mic528Button button = new Mic528Button(this);
					button.ParseModel(m);
					buttons.Add(button);
				}
				ButtonList = buttons;
			}
			ButtonWidth = model.ButtonWidth;
			// A missing color ID keeps the current color, which is the lazily created default if
			// none was set.
			if (model.DefaultButtonColorID != null)
				DefaultButtonColor = Mic528Colors.GetColor(model.DefaultButtonColorID.Value);
			if (model.DefaultTextColorID != null)
				DefaultTextColor = Mic528Colors.GetColor(model.DefaultTextColorID.Value);
			EnableKeypad = model.EnableKeypad;
			// A model ID of 0 leaves the template unallocated, so the next read of ID asks the
			// parent system for a new one.
			ID = model.ID;
			// A null timeout from the model is turned into 900 on the next read.
			LockTimeout = model.LockTimeout;
			// A null text table in the model keeps the current table, which is the default one for
			// a newly built template.
			if (model.TextTableEntries != null)
			{
				var textTableEntries = new List<IMic528TextTableEntry>();
				foreach (var m in model.TextTableEntries)
				{
					Mic528TextTableEntry textTableEntry = new Mic528TextTableEntry(this);
					textTableEntry.ParseModel(m);
					textTableEntries.Add(textTableEntry);
				}
				TextTableEntries = textTableEntries;
			}
		}

		public void ApplyToModel(Model.MicTemplates.Mic528Template model)
		{
			// Runs first so buttons still marked with ID -1 get real IDs before they are written
			// to the model.
			BuildIDs();
			model.Description = Description;
			if (ButtonList != null)
			{
				var buttons = new List<Model.MicTemplates.Mic528Button>();
				foreach (IMic528Button m in ButtonList)
				{
					Model.MicTemplates.Mic528Button button = new Model.MicTemplates.Mic528Button ();
					m.ApplyToModel(button);
					buttons.Add(button);
				}
				model.ButtonList = buttons;
			}
			model.ButtonWidth = ButtonWidth;
			// Both color getters create a default color when none was set, so these checks pass
			// unless a color was set to null.
			if (DefaultButtonColor != null)
				model.DefaultButtonColorID = DefaultButtonColor.EVVOFENColor;
			if (DefaultTextColor != null)
				model.DefaultTextColorID = DefaultTextColor.EVVOFENColor;
			model.EnableKeypad = EnableKeypad;
			// Reading ID here may allocate a new ID from the parent system if this template has
			// none yet.
			model.ID = ID;
			model.LockTimeout = LockTimeout;
			if (TextTableEntries != null)
			{
				var textTableEntries = new List<Model.MicTemplates.Mic528TextTableEntry>();
				foreach (IMic528TextTableEntry m in TextTableEntries)
				{
					Model.MicTemplates.Mic528TextTableEntry textTableEntry = new Model.MicTemplates.Mic528TextTableEntry();
					m.ApplyToModel(textTableEntry);
					textTableEntries.Add(textTableEntry);
				}
				model.TextTableEntries = textTableEntries;
			}
		}

#endregion Parsing

        #region IEvvofenViewModelBase Overrides

        /// <summary>
        /// Enumerates objects owned by this UIB object for validation
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // Each button is yielded, so validation of the template also covers every button
                // in the current list.
                if (ButtonList != null)
                {
                    foreach (Mic528Button buttonSetting in ButtonList)
                        yield return buttonSetting;
                }
               
            }
        }

        #endregion
    }
}
