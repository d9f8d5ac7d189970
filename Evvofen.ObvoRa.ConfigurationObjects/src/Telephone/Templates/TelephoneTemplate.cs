/*
 * Holds the editable settings of one telephone template: a set of prompt selections stored as
 * nullable prompt IDs, and an observable list of template nodes. Each prompt is exposed twice, as
 * a hidden ID and as an IVacsTake looked up by that ID in the parent system's TelephonePrompts.
 * Most of the lookup getters write a fixed default ID the first time they are read while the ID is
 * unset. ParseModel loads the state from a Model.TelephoneTemplate by matching prompt file names,
 * and ApplyToModel writes it back the same way, converting each node through the node's own
 * ParseModel and ApplyToModel. BeginEdit, CancelEdit and EndEdit snapshot and restore the
 * description and nodes, while the add and remove commands change the node list and are disabled
 * for the four reserved template IDs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using GalaSoft.MvvmLight.Command;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates
{
	/// <summary>
	/// Acts as the top-level ITelephoneTemplateNodeOwner for its nodes, and as the parser between
	/// this view model and the persisted Model.TelephoneTemplate of the same name.
	/// </summary>
	public class TelephoneTemplate : EvvofenViewModelBase, ITelephoneTemplate, IModelParser<Evvofen.ObvoRa.Model.TelephoneTemplate>, ITelephoneTemplateNodeOwner
	{
		/// <summary>
		/// Reserved template IDs. CanEdit reports any template whose ID equals one of these four as
		/// non-editable, which also disables both node commands.
		/// </summary>
		public const int TelephoneTemplateIdUsePassword = 999;
		public const int TelephoneTemplateIdDefault = 990;
		public const int TelephoneTemplateIdUser = 991;
		public const int TelephoneTemplateIdAdmin = 992;


		/// <summary>
		/// Built by an iterator, so each enumeration yields the four constants afresh in this
		/// order; CanEdit does a linear Contains over them.
		/// </summary>
		public static IEnumerable<int> DefaultTelephoneTemplateIds
		{
			get
			{
				yield return TelephoneTemplateIdUsePassword;
				yield return TelephoneTemplateIdDefault;
				yield return TelephoneTemplateIdUser;
				yield return TelephoneTemplateIdAdmin;
			}
		}

		/// <summary>
		/// Lets the base view model see the template nodes as owned children; yields nothing when
		/// TemplateNodes has been set to null.
		/// </summary>
		protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
		{
			get
			{
				if (TemplateNodes != null)
				{
					foreach (var node in TemplateNodes)
					{
						yield return node;
					}
				}
			}
		}

		/// <summary>
		/// Wires the two node commands and preselects the greeting prompt. The greeting lookup
		/// tolerates a null parent or prompt list, whereas the add command reads
		/// ParentSystem.DefaultDeviceList when it runs.
		/// </summary>
		public TelephoneTemplate(IVacs parent)
		{
			ParentSystem = parent;
			AddNodeCommand = new RelayCommand(() =>
			{
				// Any pending edit on the selected node is cancelled first, so its uncommitted
				// changes are discarded before the list changes.
				CurrentlySelectedTemplateNode?.CancelEdit();
				// Uses the first telephone device in the default device list as the action owner.
				// First throws if there is none, and the cast requires that device to implement
				// IActionOwner.
				IActionOwner actionList = (IActionOwner)ParentSystem.DefaultDeviceList.First(d => d.Type == DeviceTypes.Telephone);
				// Each new node gets its own freshly created action, registered with the owner
				// before the node refers to it by ID.
				VACSAction newAction = new VACSAction(actionList);
				actionList.AddAction(newAction);
				// The placeholder description is numbered from the count before adding: with two
				// nodes present, the new one is called Undefined Node 3.
				TelephoneTemplateNode newNode = new TelephoneTemplateNode(parent, this, newAction.ID)
				{
					Description = string.Format("Undefined Node {0}", TemplateNodes.Count + 1)
				};
				TemplateNodes.Add(newNode);
				// Every node is told to re-query IsLoneNode, since adding a node can change
				// whether the others are alone in the list.
				foreach (var v in TemplateNodes)
				{
					v.RaisePropertyChanged("IsLoneNode");
				}
			},
			() => CanEdit
			   );

			RemoveNodeCommand = new RelayCommand(() =>
			{
				if (CurrentlySelectedTemplateNode != null)
				{
					// The removed node's index is kept so the selection moves to whichever node
					// slides into that slot, or to the new last node. Removing index 2 of three
					// leaves two nodes and selects index Math.Min(2, 1) = 1; removing the only
					// node clears the selection.
					var indexOf = TemplateNodes.IndexOf(CurrentlySelectedTemplateNode);
					TemplateNodes.Remove(CurrentlySelectedTemplateNode);
					CurrentlySelectedTemplateNode = TemplateNodes.Any() ?
						TemplateNodes[Math.Min(indexOf, TemplateNodes.Count - 1)] : null;
					// As after adding, the remaining nodes re-evaluate IsLoneNode; with one node
					// left, that node may now be lone.
					foreach (var v in TemplateNodes)
					{
						v.RaisePropertyChanged("IsLoneNode");
					}
				}
			},
				() => (CurrentlySelectedTemplateNode != null) && CanEdit
				);

			// Only the greeting gets its default here, as the prompt with ID 9100; the other
			// prompts default lazily in their getters instead. If that prompt is absent, the
			// greeting ID stays null.
			if (ParentSystem?.TelephonePrompts != null)
				GreetingPrompt = ParentSystem.TelephonePrompts.FirstOrDefault(p => p.ID == 9100);
		}

		/// <summary>
		/// Sets the backing field directly, so no change notification is raised. A nonzero id stops
		/// the ID getter from allocating one, while passing 0 still leaves allocation to the first
		/// ID read.
		/// </summary>
		public TelephoneTemplate(IVacs parent, int id)
			: this(parent)
		{
			this.id = id;
		}

		/// <summary>
		/// Source list named by the ItemLookupField attributes on every prompt property; it reads
		/// ParentSystem without a null check.
		/// </summary>
		[Hidden]
		public IEnumerable<IVacsTake> AvailablePrompts
		{
			get
			{
				return ParentSystem.TelephonePrompts;
			}
		}

		[Hidden]
		public RelayCommand AddNodeCommand { get; }

		[Hidden]
		public RelayCommand RemoveNodeCommand { get; }

		#region Private fields
		/// <summary>
		/// Backing list for TemplateNodes. The setter replaces this instance instead of reusing it,
		/// and CancelEdit edits it in place.
		/// </summary>
		ObservableCollection<ITelephoneTemplateNode> templateNodes = new ObservableCollection<ITelephoneTemplateNode>();
		#endregion

		#region Private methods
		/// <summary>
		/// When things change that might affect the validity of data in the TemplateNodes collection,
		/// this method is called so that it can reevaluate itself.
		/// </summary>
		private void TemplateNodesChanged()
		{
			// Nothing to refresh when TemplateNodes has been set to null.
			if (templateNodes != null)
			{
				foreach (var t in templateNodes)
				{
					// Raising Prompt and KeyPress on each node makes bindings and per-property
					// checks read them again, and ReevaluateCommands lets each node refresh its
					// own command state.
					t.RaisePropertyChanged("Prompt");
					t.RaisePropertyChanged("KeyPress");
					t.ReevaluateCommands();
				}
			}
		}

		/// <summary>
		/// Runs on every add, remove, replace, move or reset of the subscribed collection,
		/// including each single Add and RemoveAt done by CancelEdit.
		/// </summary>
		private void TemplateNodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			TemplateNodesChanged();
		}
		#endregion

		#region ITelephoneTemplate properties

		/// <summary>
		/// This is the prompt to be played when the caller reaches the main menu.
		/// </summary>
		[Hidden]
		public int? GreetingPromptID
		{
			get
			{
				return greetingPromptID;
			}
			set
			{
				// The equality guard keeps repeated sets from raising notifications. Both the ID
				// and the looked-up prompt are announced because GreetingPrompt is computed from
				// the ID.
				if (greetingPromptID != value)
				{
					greetingPromptID = value;
					RaisePropertyChanged(() => GreetingPromptID);
					RaisePropertyChanged(() => GreetingPrompt);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "GreetingPrompt", Description = "ttGreetingPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		public IVacsTake GreetingPrompt
		{
			get
			{
				// Unlike most prompt getters, this one has no lazy default: a null ID, or an ID
				// missing from the list, yields null.
				return ParentSystem?.TelephonePrompts?.FirstOrDefault(p => (p.ID == GreetingPromptID));
			}
			set
			{
				// Assigning null clears the ID; assigning a prompt stores only its ID, so the
				// object itself is not kept here.
				GreetingPromptID = value?.ID;
			}
		}


		/// <summary>
		/// This is the prompt that indicates that it is okay to record an announcement immediately after the tone.
		/// </summary>
		[Hidden]
		public int? TalkPromptID
		{

			get
			{
				return talkPromptID;
			}
			set
			{
				if (talkPromptID != value)
				{
					talkPromptID = value;
					RaisePropertyChanged(() => TalkPromptID);
					RaisePropertyChanged(() => TalkPrompt);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "TalkPrompt", Description = "ttTalkPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[Required]
		[Resettable]
		public IVacsTake TalkPrompt
		{
			get
			{
				// While the ID is unset and the prompt list exists, the getter fills in the prompt
				// with ID 9102 through the property setter, so a read raises PropertyChanged for
				// TalkPromptID and TalkPrompt. If no such prompt exists, the ID stays null and
				// null is returned. An ID that is set but not in the list also yields null, with
				// no fallback.
				if ((!TalkPromptID.HasValue) && (ParentSystem?.TelephonePrompts != null))
				{
					var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9102));
					if (d != null) TalkPromptID = d.ID;
				}
				return ParentSystem?.TelephonePrompts?.FirstOrDefault(p => (p.ID == TalkPromptID));
			}
			set
			{
				// Setting null clears the ID, so the next read restores the default whenever the
				// prompt with ID 9102 exists; in that case a cleared value cannot be observed
				// through the getter.
				TalkPromptID = value?.ID;
			}
		}

		/// <summary>
		/// The prompt that is played when the user enters an unrecognized identifying code
		/// and the configuration requires that a password be entered.
		/// </summary>
		[Hidden]
		public int? PasswordEntryPromptID
		{
			get
			{
				return passwordEntryPromptID;
			}
			set
			{
				// This setter and the ones below announce the prompt before its ID, the reverse
				// order of the greeting and talk setters; both are raised either way.
				if (passwordEntryPromptID != value)
				{
					passwordEntryPromptID = value;
					RaisePropertyChanged(() => PasswordEntryPrompt);
					RaisePropertyChanged(() => PasswordEntryPromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "PasswordEntryPrompt", Description = "ttPasswordEntryPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[Required]
		[Resettable]
		public IVacsTake PasswordEntryPrompt
		{
			get
			{
				// When the prompt list is missing, this returns null early and leaves the ID
				// untouched, so no default is written.
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!PasswordEntryPromptID.HasValue)
					{
						// Default is the prompt with ID 9308. The same fill-on-read pattern as
						// TalkPrompt applies to every prompt getter below, each with its own
						// default ID.
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9308));
						if (d != null) PasswordEntryPromptID = d.ID;
					}
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == PasswordEntryPromptID));
				}
				else return null;
			}
			set
			{
				PasswordEntryPromptID = value?.ID;
			}
		}

		/// <summary>
		/// The prompt that is played when the user selects the Goodbye selection
		/// from the Main menu.
		/// </summary>
		[Hidden]
		public int? GoodbyePromptID
		{
			get
			{
				return goodbyePromptID;
			}
			set
			{
				if (goodbyePromptID != value)
				{
					goodbyePromptID = value;
					RaisePropertyChanged(() => GoodbyePrompt);
					RaisePropertyChanged(() => GoodbyePromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "GoodbyePrompt", Description = "ttGoodbyePrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[Required]
		[Resettable]
		public IVacsTake GoodbyePrompt
		{
			get
			{
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!GoodbyePromptID.HasValue)
					{
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9101));
						if (d != null) GoodbyePromptID = d.ID;
					}
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == GoodbyePromptID));
				}
				else return null;
			}
			set
			{
				GoodbyePromptID = value?.ID;
			}
		}

		/// <summary>
		/// The prompt that is played when the user initiates an event.
		/// </summary>
		[Hidden]
		public int? EventInitiatedPromptID
		{
			get
			{
				return eventInitiatedPromptID;
			}
			set
			{
				if (eventInitiatedPromptID != value)
				{
					eventInitiatedPromptID = value;
					RaisePropertyChanged(() => EventInitiatedPrompt);
					RaisePropertyChanged(() => EventInitiatedPromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "EventInitiatedPrompt", Description = "ttEventInitiatedPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[Required]
		[Resettable]
		public IVacsTake EventInitiatedPrompt
		{
			get
			{
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!EventInitiatedPromptID.HasValue)
					{
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9103));
						if (d != null) EventInitiatedPromptID = d.ID;
					}
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == EventInitiatedPromptID));
				}
				else return null;
			}
			set
			{
				EventInitiatedPromptID = value?.ID;
			}
		}

		/// <summary>
		/// The prompt that is played when the caller needs to select a zone
		/// for whatever event they're trying to implement.
		/// </summary>
		[Hidden]
		public int? ZoneLookupPromptID
		{
			get
			{
				return zoneLookupPromptID;
			}
			set
			{
				if (zoneLookupPromptID != value)
				{
					zoneLookupPromptID = value;
					RaisePropertyChanged(() => ZoneLookupPrompt);
					RaisePropertyChanged(() => ZoneLookupPromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ZoneEntryPrompt", Description = "ttZoneEntryPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[VisibilityControlled("PromptsForZone")]
		[Required]
		[Resettable]
		public IVacsTake ZoneLookupPrompt
		{
			get
			{
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!ZoneLookupPromptID.HasValue)
					{
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9301));
						if (d != null) ZoneLookupPromptID = d.ID;
					}
					// The lookup uses the ID just written by the default step, so a first read
					// returns the default prompt in the same call.
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == ZoneLookupPromptID));
				}
				else return null;
			}
			set
			{
				ZoneLookupPromptID = value?.ID;
			}
		}

		/// <summary>
		/// The prompt that is played when the caller needs to select a zone group
		/// for whatever event they're trying to implement.
		/// </summary>
		[Hidden]
		public int? ZoneGroupLookupPromptID
		{
			get
			{
				return zoneGroupLookupPromptID;
			}
			set
			{
				if (zoneGroupLookupPromptID != value)
				{
					zoneGroupLookupPromptID = value;
					RaisePropertyChanged(() => ZoneGroupLookupPrompt);
					RaisePropertyChanged(() => ZoneGroupLookupPromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ZoneGroupEntryPrompt", Description = "ttZoneGroupEntryPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[VisibilityControlled("PromptsForZoneGroup")]
		[Required]
		[Resettable]
		public IVacsTake ZoneGroupLookupPrompt
		{
			get
			{
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!ZoneGroupLookupPromptID.HasValue)
					{
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9306));
						if (d != null) ZoneGroupLookupPromptID = d.ID;
					}
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == ZoneGroupLookupPromptID));
				}
				else return null;
			}
			set
			{
				ZoneGroupLookupPromptID = value?.ID;
			}
		}

		/// <summary>
		/// The prompt that is played when the caller needs to select an event
		/// that they would like to request (play, record, delete, whatever, depening
		/// on what you're trying to do in there).
		/// </summary>
		[Hidden]
		public int? EventLookupPromptID
		{
			get
			{
				return eventLookupPromptID;
			}
			set
			{
				if (eventLookupPromptID != value)
				{
					eventLookupPromptID = value;
					RaisePropertyChanged(() => EventLookupPrompt);
					RaisePropertyChanged(() => EventLookupPromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "EventEntryPrompt", Description = "ttEventEntryPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[VisibilityControlled("PromptsForEvent")]
		[Required]
		[Resettable]
		public IVacsTake EventLookupPrompt
		{
			get
			{
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!EventLookupPromptID.HasValue)
					{
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9303));
						if (d != null) EventLookupPromptID = d.ID;
					}
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == EventLookupPromptID));
				}
				else return null;
			}
			set
			{
				EventLookupPromptID = value?.ID;
			}
		}

		/// <summary>
		/// The prompt that is played when the user needs to enter their access code.
		/// </summary>
		[Hidden]
		public int? AccessCodeLookupPromptID
		{
			get
			{
				return accessCodeLookupPromptID;
			}
			set
			{
				if (accessCodeLookupPromptID != value)
				{
					accessCodeLookupPromptID = value;
					RaisePropertyChanged(() => AccessCodeLookupPrompt);
					RaisePropertyChanged(() => AccessCodeLookupPromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "AccessCodeEntryPrompt", Description = "ttAccessCodeEntryPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[VisibilityControlled("PromptsForAccessCode")]
		[Required]
		[Resettable]
		public IVacsTake AccessCodeLookupPrompt
		{
			get
			{
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!AccessCodeLookupPromptID.HasValue)
					{
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9300));
						if (d != null) AccessCodeLookupPromptID = d.ID;
					}
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == AccessCodeLookupPromptID));
				}
				else return null;
			}
			set
			{
				AccessCodeLookupPromptID = value?.ID;
			}
		}

		/// <summary>
		/// The prompt that is played when the user has entered something that does not
		/// correspond to a valid choice.
		/// </summary>
		[Hidden]
		public int? InvalidEntryPromptID
		{
			get
			{
				return invalidEntryPromptID;
			}
			set
			{
				if (invalidEntryPromptID != value)
				{
					invalidEntryPromptID = value;
					RaisePropertyChanged(() => InvalidEntryPrompt);
					RaisePropertyChanged(() => InvalidEntryPromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "InvalidEntryPrompt", Description = "ttInvalidEntryPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[AdvancedProperty]
		[Required]
		[Resettable]
		public IVacsTake InvalidEntryPrompt
		{
			get
			{
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!InvalidEntryPromptID.HasValue)
					{
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9400));
						if (d != null) InvalidEntryPromptID = d.ID;
					}
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == InvalidEntryPromptID));
				}
				else return null;
			}
			set
			{
				InvalidEntryPromptID = value?.ID;
			}
		}

		/// <summary>
		/// The prompt that is played when the caller enters an incorrect password.
		/// </summary>
		[Hidden]
		public int? IncorrectPasswordPromptID
		{
			get
			{
				return incorrectPasswordPromptID;
			}
			set
			{
				if (incorrectPasswordPromptID != value)
				{
					incorrectPasswordPromptID = value;
					RaisePropertyChanged(() => IncorrectPasswordPrompt);
					RaisePropertyChanged(() => IncorrectPasswordPromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "IncorrectPasswordPrompt", Description = "ttIncorrectPasswordPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[AdvancedProperty]
		[Required]
		[Resettable]
		public IVacsTake IncorrectPasswordPrompt
		{
			get
			{
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!IncorrectPasswordPromptID.HasValue)
					{
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9401));
						if (d != null) IncorrectPasswordPromptID = d.ID;
					}
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == IncorrectPasswordPromptID));
				}
				else return null;
			}
			set
			{
				IncorrectPasswordPromptID = value?.ID;
			}
		}

		/// <summary>
		/// The prompt that is played when communicating with the host device, saying
		/// something like "I am trying to connect you".
		/// </summary>
		[Hidden]
		public int? WaitingOnHostPromptID
		{
			get
			{
				return waitingOnHostPromptID;
			}
			set
			{
				if (waitingOnHostPromptID != value)
				{
					waitingOnHostPromptID = value;
					RaisePropertyChanged(() => WaitingOnHostPrompt);
					RaisePropertyChanged(() => WaitingOnHostPromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "WaitingOnHostPrompt", Description = "ttWaitingOnHostPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[AdvancedProperty]
		[Required]
		[Resettable]
		public IVacsTake WaitingOnHostPrompt
		{
			get
			{
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!WaitingOnHostPromptID.HasValue)
					{
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9402));
						if (d != null) WaitingOnHostPromptID = d.ID;
					}
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == WaitingOnHostPromptID));
				}
				else return null;
			}
			set
			{
				WaitingOnHostPromptID = value?.ID;
			}
		}

		/// <summary>
		/// The prompt that is played when the caller is attempting to record an announcement, but the
		/// announcement is not recorded successfully (ie. it is too long, no content, etc.).
		/// </summary>
		[Hidden]
		public int? CannotStartAnnouncementPromptID
		{
			get
			{
				return cannotStartAnnouncementPromptID;
			}
			set
			{
				if (cannotStartAnnouncementPromptID != value)
				{
					cannotStartAnnouncementPromptID = value;
					RaisePropertyChanged(() => CannotStartAnnouncementPrompt);
					RaisePropertyChanged(() => CannotStartAnnouncementPromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "CannotStartAnnouncementPrompt", Description = "ttCannotStartAnnouncementPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[AdvancedProperty]
		[Required]
		[Resettable]
		public IVacsTake CannotStartAnnouncementPrompt
		{
			get
			{
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!CannotStartAnnouncementPromptID.HasValue)
					{
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9403));
						if (d != null) CannotStartAnnouncementPromptID = d.ID;
					}
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == CannotStartAnnouncementPromptID));
				}
				else return null;
			}
			set
			{
				CannotStartAnnouncementPromptID = value?.ID;
			}
		}


		/// <summary>
		/// The prompt that is played when an indeterminate error happens.  This is usually an indication
		/// that there's a problem in the configuration.
		/// </summary>
		[Hidden]
		public int? ErrorOccurredPromptID
		{
			get
			{
				return errorOccurredPromptID;
			}
			set
			{
				if (errorOccurredPromptID != value)
				{
					errorOccurredPromptID = value;
					RaisePropertyChanged(() => ErrorOccurredPrompt);
					RaisePropertyChanged(() => ErrorOccurredPromptID);
				}
			}
		}

		[MediumField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ErrorOccurredPrompt", Description = "ttErrorOccurredPrompt")]
		[ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
		[AdvancedProperty]
		[Required]
		[Resettable]
		public IVacsTake ErrorOccurredPrompt
		{
			get
			{
				if (ParentSystem?.TelephonePrompts != null)
				{
					if (!ErrorOccurredPromptID.HasValue)
					{
						var d = ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == 9404));
						if (d != null) ErrorOccurredPromptID = d.ID;
					}
					return ParentSystem.TelephonePrompts.FirstOrDefault(p => (p.ID == ErrorOccurredPromptID));
				}
				else return null;
			}
			set
			{
				ErrorOccurredPromptID = value?.ID;
			}
		}

		#endregion

		#region ITelephoneTemplate members
		/// <summary>
		/// Fixed at construction; every prompt lookup, ID allocation and node creation goes through
		/// this system.
		/// </summary>
		[Hidden]
		public IVacs ParentSystem { get; }

		#region Private fields
		/// <summary>
		/// Each nullable prompt ID below uses null for not chosen; most prompt getters replace null
		/// with their default on read.
		/// </summary>
		private int? accessCodeLookupPromptID;
		/// <summary>
		/// editDescription and editNodes hold the BeginEdit snapshot; a non-null editNodes marks an
		/// edit in progress.
		/// </summary>
		private string editDescription;
		private List<ITelephoneTemplateNode> editNodes;
		private int? cannotStartAnnouncementPromptID;
		private ITelephoneTemplateNode currentlySelectedTemplateNode;
		private string description;
		private int? errorOccurredPromptID;
		private int? eventInitiatedPromptID;
		private int? eventLookupPromptID;
		private int? goodbyePromptID;
		private int? greetingPromptID;
		/// <summary>
		/// Zero means no ID has been assigned yet; the ID getter then allocates one.
		/// </summary>
		private int id;
		private int? incorrectPasswordPromptID;
		private int? invalidEntryPromptID;
		private int? passwordEntryPromptID;
		private int? talkPromptID;
		private int? waitingOnHostPromptID;
		private int? zoneGroupLookupPromptID;
		private int? zoneLookupPromptID;
		#endregion

		[Hidden]
		public int OrderIndex { get; set; }

		[Hidden]
		public int ID
		{
			get
			{
				// Allocation happens on first read, not at construction. id is set to -1 before
				// calling NextTelephoneTemplateID, so any read of ID made during that call returns
				// -1 instead of starting a second allocation. Because CanEdit, DisplayString and
				// ApplyToModel read ID, any of them can trigger the allocation.
				if (id == 0)
				{
					id = -1;
					id = ParentSystem.NextTelephoneTemplateID();
				}
				return id;
			}
			set
			{
				// Setting 0 on a template whose ID was already assigned makes the next read
				// allocate a new one.
				if (id != value)
				{
					id = value;
					RaisePropertyChanged(() => ID);
				}
			}
		}

		[Required]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Description")]
		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				// DisplayString is announced too because it falls back to the ID when the
				// description is blank.
				if (description != value)
				{
					description = value;
					RaisePropertyChanged(() => Description);
					RaisePropertyChanged(() => DisplayString);
				}
			}
		}

		/// <summary>
		/// The template reports no owner of its own.
		/// </summary>
		[Hidden]
		ITelephoneTemplateNodeOwner ITelephoneTemplateNodeOwner.Owner
		{
			get { return null; }
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = "TemplateNodes")]
		[StandaloneField]
		[AllValid]
		public IList<ITelephoneTemplateNode> TemplateNodes
		{
			get
			{
				return templateNodes;
			}
			set
			{
				// Replacing the list unsubscribes from the old collection first, so changes to it
				// no longer reach TemplateNodesChanged.
				if (templateNodes != value)
				{
					if (templateNodes != null)
					{
						templateNodes.CollectionChanged -= TemplateNodes_CollectionChanged;
					}
					// The incoming list is copied into a new ObservableCollection, so later
					// changes to the caller's list are not seen here; null leaves the template
					// without nodes and unsubscribed.
					templateNodes = (value != null) ? new ObservableCollection<ITelephoneTemplateNode>(value) : null;
					if (templateNodes != null)
					{
						templateNodes.CollectionChanged += TemplateNodes_CollectionChanged;
					}
					// Nodes are refreshed and the property is raised here because no
					// CollectionChanged event fires for swapping the collection itself.
					TemplateNodesChanged();
					RaisePropertyChanged(() => TemplateNodes);
				}
			}
		}

		[Hidden]
		public ITelephoneTemplateNode CurrentlySelectedTemplateNode
		{
			get
			{
				return currentlySelectedTemplateNode;
			}
			set
			{
				if (currentlySelectedTemplateNode != value)
				{
					currentlySelectedTemplateNode = value;
					RaisePropertyChanged(() => CurrentlySelectedTemplateNode);
					// RemoveNodeCommand can run only with a selection, so its CanExecute must be
					// re-queried whenever the selection changes.
					RemoveNodeCommand.RaiseCanExecuteChanged();
				}
			}
		}

		[Hidden]
		public bool CanEdit
		{
			get
			{
				// Reading ID here may allocate an ID for a new template. A template with ID 990,
				// for example, returns false, which disables both node commands.
				return !DefaultTelephoneTemplateIds.Contains(ID);
			}
		}

		[Hidden]
		public override string DisplayString
		{
			// An empty or whitespace description falls back to the ID; for example, ID 5 shows
			// Telephone Template 5.
			get { return string.IsNullOrWhiteSpace(Description) ? ("Telephone Template " + ID) : Description; }
		}

		public override void BeginEdit()
		{
			// A second BeginEdit during an edit is ignored, so the first snapshot and the base
			// call are not repeated.
			if (editNodes == null)
			{
				editDescription = Description;
				// Nodes are cloned so that later edits to the live nodes do not alter the
				// snapshot.
				editNodes = TemplateNodes.Select(n => n.Clone()).ToList();
				base.BeginEdit();
			}
		}

		public override void CancelEdit()
		{
			if (editNodes != null)
			{
				// Description is restored through the property, so its notifications fire.
				Description = editDescription;
				while (templateNodes.Count < editNodes.Count) templateNodes.Add(new TelephoneTemplateNode(ParentSystem, this));
				while (templateNodes.Count > editNodes.Count) templateNodes.RemoveAt(templateNodes.Count - 1);
				// The live collection has just been resized to the snapshot's count, by adding
				// blank nodes or trimming from the end. Values are then copied onto the existing
				// node objects by position, keeping their identity. For example, after one node is
				// added to a two-node snapshot, the third node is removed and the first two get
				// back their saved action ID, description, key press and prompt.
				for (int i = 0; i < templateNodes.Count; ++i)
				{
					templateNodes[i].ActionID = editNodes[i].ActionID;
					templateNodes[i].Description = editNodes[i].Description;
					templateNodes[i].KeyPress = editNodes[i].KeyPress;
					templateNodes[i].Prompt = editNodes[i].Prompt;
				}
			}
			// The snapshot is cleared and the base cancel runs even when no edit was in progress.
			editNodes = null;
			base.CancelEdit();
		}

		public override void EndEdit()
		{
			// Committing just drops the snapshot; the live values already hold the edits.
			editNodes = null;
			base.EndEdit();
		}


		#region ITelephoneTemplate members
		public void ParseModel(Evvofen.ObvoRa.Model.TelephoneTemplate model)
		{
			// A model ID of 0 leaves id unassigned, so the next ID read allocates one.
			ID = model.ID;
			Description = model.Description;
			// Prompts are matched by file name, not ID. A file name with no match assigns null,
			// which clears the ID; for prompts with a lazy default, the next read then substitutes
			// the default.
			GreetingPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.Greeting);
			ZoneLookupPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.ZoneEntryPrompt);
			ZoneGroupLookupPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.ZoneGroupEntryPrompt);
			EventLookupPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.EventEntryPrompt);
			EventInitiatedPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.EventInitiatedPrompt);
			AccessCodeLookupPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.AccessCodeEntryPrompt);
			TalkPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.TalkPrompt);
			EventInitiatedPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.EventInitiatedPrompt);
			GoodbyePrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.GoodbyePrompt);
			PasswordEntryPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.PasswordEntryPrompt);
			InvalidEntryPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.InvalidEntryPrompt);
			IncorrectPasswordPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.IncorrectPasswordPrompt);
			WaitingOnHostPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.WaitingOnHostPrompt);
			CannotStartAnnouncementPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.CannotStartAnnouncementPrompt);
			ErrorOccurredPrompt = AvailablePrompts.FirstOrDefault(p => p.FileName == model.ErrorOccurredPrompt);
			// Nodes are built into a plain list and installed through the TemplateNodes setter,
			// which copies them, subscribes to changes and refreshes every node once.
			List<ITelephoneTemplateNode> newNodes = new List<ITelephoneTemplateNode>();
			foreach (var m in model.TemplateNodes)
			{
				// Each node is tied to the action ID stored in its model before the rest of its
				// fields are parsed.
				var node = new TelephoneTemplateNode(ParentSystem, this, m.ActionID);
				node.ParseModel(m);
				newNodes.Add(node);
			}
			TemplateNodes = newNodes;
		}

		public void ApplyToModel(Evvofen.ObvoRa.Model.TelephoneTemplate model)
		{
			model.Description = Description;
			// Reading the prompt getters here fills in defaults for any unset IDs, so saving can
			// change those IDs and raise notifications. A prompt whose ID is not in the list is
			// written as null.
			model.AccessCodeEntryPrompt = AccessCodeLookupPrompt?.FileName;
			model.CannotStartAnnouncementPrompt = CannotStartAnnouncementPrompt?.FileName;
			model.ErrorOccurredPrompt = ErrorOccurredPrompt?.FileName;
			model.EventEntryPrompt = EventLookupPrompt?.FileName;
			model.EventInitiatedPrompt = EventInitiatedPrompt?.FileName;
			model.GoodbyePrompt = GoodbyePrompt?.FileName;
			model.Greeting = GreetingPrompt?.FileName;
			model.ID = ID;
			// ImmediateEntry is true only for exactly one node with no KeyPress. One node without
			// a key gives true; two nodes, or one node with a key, give false.
			model.ImmediateEntry = TemplateNodes.Count == 1 && TemplateNodes.First().KeyPress == null;
			model.IncorrectPasswordPrompt = IncorrectPasswordPrompt?.FileName;
			model.InvalidEntryPrompt = InvalidEntryPrompt?.FileName;
			model.PasswordEntryPrompt = PasswordEntryPrompt?.FileName;
			model.TalkPrompt = TalkPrompt?.FileName;
			// When TemplateNodes is null, the model's existing node list is left as it was.
			if (TemplateNodes != null)
			{
				// A fresh model node list is built each time, so the model does not receive this
				// template's node objects.
				List<Evvofen.ObvoRa.Model.TelephoneTemplateNode> newNodes = new List<Evvofen.ObvoRa.Model.TelephoneTemplateNode>();
				foreach (var node in TemplateNodes)
				{
					var newNode = new Evvofen.ObvoRa.Model.TelephoneTemplateNode();
					node.ApplyToModel(newNode);
					newNodes.Add(newNode);
				}
				model.TemplateNodes = newNodes;
			}
			model.WaitingOnHostPrompt = WaitingOnHostPrompt?.FileName;
			model.ZoneEntryPrompt = ZoneLookupPrompt?.FileName;
			model.ZoneGroupEntryPrompt = ZoneGroupLookupPrompt?.FileName;
		}
		#endregion

		public ITelephoneTemplate Clone()
		{
			// The copy shares ParentSystem and gets cloned nodes. Its ID stays at 0, so it draws a
			// new ID on first read. Its description and prompt IDs start unset, so the prompt
			// getters supply their defaults.
			return new TelephoneTemplate(ParentSystem)
			{
				ID = 0,
				TemplateNodes = templateNodes.Select(node => node.Clone()).ToList()
			};
		}

		#endregion
	}
}
