/*
 * Maintains one node of a tree of telephone menu entries: a single-digit key press, a description,
 * a spoken prompt, an optional slot action and a list of child nodes. Each node keeps a reference
 * to its owner, whose TemplateNodes list holds it, and uses that list to decide whether it is the
 * lone entry and to move itself up or down. ParseModel builds the tree recursively from
 * Model.TelephoneTemplateNode, making each new child owned by its parent. GenerateModel and
 * ApplyToModel write it back the same way. BeginEdit takes a shallow snapshot that CancelEdit
 * restores and EndEdit discards, and choosing a slot action empties the node's child list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Input;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Attributes;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates
{
    /// <summary>
    /// Both validators receive the whole node, and both return success when the node is the only
    /// entry in its owner's list.
    /// </summary>
    [CustomValidation(typeof(TelephoneTemplateNode), "ValidateKey")]
    [CustomValidation(typeof(TelephoneTemplateNode), "ValidatePrompt")]
    public class TelephoneTemplateNode : EvvofenViewModelBase, ITelephoneTemplateNode, IModelParser<Model.TelephoneTemplateNode>,
        ITelephoneTemplateNodeOwner
    {
        #region Fields

        /// <summary>
        /// The container whose TemplateNodes list holds this node; IsLoneNode, both move commands
        /// and the KeyPress uniqueness attribute all depend on it.
        /// </summary>
        private ITelephoneTemplateNodeOwner _owner;
        /// <summary>
        /// The constructor replaces this initial collection through the TemplateNodes setter, and
        /// only that replacement has the change handler attached.
        /// </summary>
        private ObservableCollection<ITelephoneTemplateNode> templateNodes = new ObservableCollection<ITelephoneTemplateNode>();
        private int? actionID;
        /// <summary>
        /// Snapshot taken by the first BeginEdit call; CancelEdit and EndEdit both reset it to
        /// null.
        /// </summary>
        private TelephoneTemplateNode beforeEdit;
        private string description;
        private ushort? keyPress;
        private GalaSoft.MvvmLight.Command.RelayCommand moveDownCommand;
        private GalaSoft.MvvmLight.Command.RelayCommand moveUpCommand;
        private IVacsTake prompt;

        #endregion

        #region Constructor

        public TelephoneTemplateNode(IVacs parentSystem, ITelephoneTemplateNodeOwner owner)
        {
            ParentSystem = parentSystem;
            Owner = owner;
            // Going through the setter wraps the empty list in a new ObservableCollection and
            // subscribes TemplateNodes_CollectionChanged to it.
            TemplateNodes = new List<ITelephoneTemplateNode>();
        }

        public TelephoneTemplateNode(IVacs parentSystem, ITelephoneTemplateNodeOwner owner, int? slotActionID)
            : this(parentSystem, owner)
        {
            // Writes the field directly, so no change notifications are raised and the
            // child-clearing logic in the ActionID setter does not run.
            actionID = slotActionID;
        }

        #endregion

        #region IEvvofenViewModelBase Implementation

        protected override System.Collections.Generic.IEnumerable<Evvofen.GUI.Interfaces.IEvvofenViewModelBase> OwnedObjects
        { get { if (this.TemplateNodes != null) { foreach (var item in this.TemplateNodes) { yield return item; } } } }


        #endregion

        #region ITelephoneTemplateNode Implementation


        /// <summary>
        /// When true, we show only the Slot action and no other data
        /// </summary>
        [Hidden]
        public bool IsLoneNode
        {
            get
            {
                // A null owner or null list makes the count comparison false, so a node without an
                // owner is never lone.
                return
                        Owner?.TemplateNodes?.Count == 1
                        && Owner?.TemplateNodes?.First() == this;
            }
        }

        [Hidden]
        public IEnumerable<ConfigurationObjects.Interfaces.IVacsTake> AvailablePrompts
        {
            get
            {
                return this.ParentSystem.TelephonePrompts;
            }
        }

        public IVacs ParentSystem { get; }

        public ICommand MoveUpCommand
        {
            // Created lazily, so Clone can null the field and the copy then builds commands bound
            // to itself.
            get { return moveUpCommand ?? (moveUpCommand = new RelayCommand(this.MoveUp_Execute, this.MoveUp_CanExecute)); }
        }

        public ICommand MoveDownCommand
        {
            get { return moveDownCommand ?? (moveDownCommand = new RelayCommand(this.MoveDown_Execute, this.MoveDown_CanExecute)); }
        }

        public override string DisplayString
        {
            get
            {
                // A blank description falls back to the key, so key 3 gives "Template Node 3" and
                // no key gives "Template Node Empty". A lone node always reads as "Empty", because
                // its KeyPress getter returns null.
                return
                    !string.IsNullOrWhiteSpace(Description) ? Description :
                    "Template Node " + (!KeyPress.HasValue ? "Empty" : KeyPress.ToString());
            }
        }

        [Hidden]
        public ITelephoneTemplateNodeOwner Owner
        {
            get
            {
                return _owner;
            }
            private set
            {
                // The move commands depend on where the node sits in the owner's list, so their
                // CanExecute state is refreshed whenever the owner changes.
                if (_owner != value)
                {
                    _owner = value;
                    ReevaluateCommands();
                    RaisePropertyChanged(() => this.Owner);
                }
            }
        }

        /// <summary>
        /// The uniqueness attribute is pointed at the Owner property and its TemplateNodes
        /// collection, and Range limits the key to a single digit from 0 to 9.
        /// </summary>
        [SmallField]
        [Range(0, 9)]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "KeyPress")]
        [UniqueInOwner("Owner", new[] { "TemplateNodes" },
            CollectionDisplayName = "TemplateNodes",
            OwnerDisplayName = "ParentTemplate",
            ResourceType = typeof(ApplicationStrings))]
        public ushort? KeyPress
        {
            get
            {
                // A lone node reports no key even if one is stored, and GenerateModel and
                // ApplyToModel then write null. The stored value is kept and shows again once a
                // sibling is added.
                return IsLoneNode ? (ushort?)null : this.keyPress;
            }
            set
            {
                if (this.keyPress != value)
                {
                    this.keyPress = value;
                    RaisePropertyChanged(() => this.KeyPress);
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
                if (description != value)
                {
                    description = value;
                    RaisePropertyChanged(() => Description);
                }
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Prompt")]
        [ItemLookupField("AvailablePrompts", "DisplayString")]
        public IVacsTake Prompt
        {
            get
            {
                // As with KeyPress, a lone node reports no prompt, so its model Take becomes null.
                return IsLoneNode ? null : this.prompt;
            }
            set
            {
                if (this.prompt != value)
                {
                    this.prompt = value;
                    this.RaisePropertyChanged(() => this.Prompt);
                }
            }
        }

        [Hidden]
        public bool IsLeaf
        {
            get { return TemplateNodes == null || !TemplateNodes.Any(); }
        }

        [Hidden]
        public int? ActionID
        {
            get
            {
                return actionID;
            }
            set
            {
                if (actionID != value)
                {
                    actionID = value;
                    // Choosing an action makes the node terminal by clearing its children. Clear
                    // raises CollectionChanged, whose handler refreshes IsLeaf. The derived prompt
                    // flags are then re-announced because they are computed from the resolved
                    // action.
                    if (value != null) templateNodes?.Clear();
                    RaisePropertyChanged(() => this.ActionID);
                    RaisePropertyChanged(() => this.SlotAction);
                    RaisePropertyChanged(() => this.PromptForZoneGroup);
                    RaisePropertyChanged(() => this.PromptForZone);
                    RaisePropertyChanged(() => this.PromptForEvent);
                }
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "SlotAction")]
        [Required]
        [DefinedAction]
        public VACSAction SlotAction
        {
            get
            {
                // Resolves the action by ID on every read, so an ID missing from the list or a
                // null ActionID gives null. Any exception from the search is rethrown wrapped.
                var allAactions = ParentSystem.ActionList.ToList();
                try
                {
                    var result = allAactions.FirstOrDefault(a => a.ID == ActionID);
                    return result;
                }
                catch (Exception ex)
                {
                    throw new Exception("Slot Action broke", ex);
                }
            }
            set
            {
                // Only the ID is stored; the action object itself is looked up again on each read
                // of the getter.
                if (value == null)
                    ActionID = null;
                else
                    ActionID = value.ID;
            }
        }

        [Hidden]
        public bool PromptForZoneGroup
        {
            // Each of these flags is false when no action resolves.
            get { return this.SlotAction?.DestinationType == ActionDestinationTypes.dtZoneGroup; }
        }

        [Hidden]
        public bool PromptForZone
        {
            get { return this.SlotAction?.DestinationType == ActionDestinationTypes.dtZone; }
        }

        [Hidden]
        public bool PromptForEvent
        {
            get { return this.SlotAction != null && this.SlotAction.PromptForEvent; }
        }

        [Hidden]
        public bool PromptForAccessCode
        {
            get { return this.SlotAction?.DestinationType == ActionDestinationTypes.dtAccessCode; }
        }

        [Hidden]
        public IList<ITelephoneTemplateNode> TemplateNodes
        {
            get
            {
                return templateNodes;
            }
            set
            {
                if (templateNodes != value)
                {
                    if (templateNodes != null)
                        templateNodes.CollectionChanged -= TemplateNodes_CollectionChanged;
                    // The incoming list is copied rather than shared, and the change handler moves
                    // from the old collection to the new one. Null is accepted, and IsLeaf then
                    // becomes true.
                    templateNodes = value != null ? new ObservableCollection<ITelephoneTemplateNode>(value) : null;
                    if (templateNodes != null)
                        templateNodes.CollectionChanged += TemplateNodes_CollectionChanged;
                    RaisePropertyChanged(() => this.TemplateNodes);
                    RaisePropertyChanged(() => this.IsLeaf);
                }
            }
        }

        public ITelephoneTemplateNode Clone()
        {
            // MemberwiseClone copies every field, including owner, parent system and edit
            // snapshot. The commands are reset so they bind to the copy, and the child list is
            // replaced with recursively cloned children owned by the copy, so the copy's subtree
            // is separate from this one.
            var clone = MemberwiseClone() as TelephoneTemplateNode;
            if (clone != null)
            {
                clone.moveUpCommand = null;
                clone.moveDownCommand = null;
                // The MemberwiseClone shares this node's collection, but the setter only
                // unsubscribes the clone's own handler, so this node keeps its subscription.
                clone.TemplateNodes = new ObservableCollection<ITelephoneTemplateNode>();
                foreach (var child in this.templateNodes)
                {
                    var childClone = child.Clone();
                    var childNode = childClone as TelephoneTemplateNode;
                    if (childNode != null)
                        childNode.Owner = clone;
                    // Each Add raises the clone's CollectionChanged, so the move commands of the
                    // already-added children are re-evaluated.
                    clone.TemplateNodes.Add(childClone);
                }
                return clone;
            }
            else return null;

        }

        #endregion

        #region IModelParser Implementation


        public Model.TelephoneTemplateNode GenerateModel()
        {
            // Children are generated recursively. For the entry code range, EntryCode 5 with no
            // EndEntryCode gives "5", and with EndEntryCode 9 gives "5-9".
            var data = new Model.TelephoneTemplateNode
            {
                KeyPress = this.KeyPress,
                ActionID = this.ActionID,
                Description = this.Description,
                EntryCodeRange = SlotAction == null ? null : SlotAction.EndEntryCode == null
                    ? SlotAction.EntryCode.ToString()
                    : $"{SlotAction.EntryCode}-{SlotAction.EndEntryCode}",
                PromptForZoneGroup = this.PromptForZoneGroup,
                PromptForEvent = this.PromptForEvent,
                PromptForZone = this.PromptForZone,
                PromptForAccessCode = this.PromptForAccessCode,
                Take = this.Prompt?.FileName,
                TemplateNodes = TemplateNodes.Select(childNode => childNode.GenerateModel()).ToList()
            };
            return data;
        }

        public override void BeginEdit()
        {
            if (beforeEdit == null)
            {
                // A shallow copy: the child list is copied into a separate collection so later
                // adds and removes leave the snapshot intact, but the child nodes themselves are
                // shared. Nested BeginEdit calls keep the first snapshot.
                beforeEdit = this.MemberwiseClone() as TelephoneTemplateNode;
                if (beforeEdit != null && templateNodes != null)
                    beforeEdit.templateNodes = new ObservableCollection<ITelephoneTemplateNode>(templateNodes);
            }
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (beforeEdit != null)
            {
                // The snapshot is not in the owner's list, so its getters return the stored key
                // and prompt even when this node is lone.
                this.KeyPress = beforeEdit.KeyPress;
                // ActionID is restored before TemplateNodes because a non-null ActionID clears the
                // current children, and the next step then puts back the snapshot's list.
                this.ActionID = beforeEdit.ActionID;
                this.Description = beforeEdit.Description;
                this.Prompt = beforeEdit.Prompt;
                this.TemplateNodes = beforeEdit.TemplateNodes;
            }
            beforeEdit = null;


            base.CancelEdit();
        }

        public override void EndEdit()
        {
            beforeEdit = null;
            base.EndEdit();
        }

        /// <summary>
        /// Unlike GenerateModel, this leaves EntryCodeRange unchanged when no action resolves and
        /// keeps the model's children when TemplateNodes is null. When there are children, each one
        /// is written into a fresh model object.
        /// </summary>
        public void ApplyToModel(Model.TelephoneTemplateNode model)
        {
            model.KeyPress = KeyPress;
            model.Description = Description;
            model.ActionID = ActionID;
            if (SlotAction != null)
                model.EntryCodeRange = SlotAction.EndEntryCode == null
                    ? SlotAction.EntryCode.ToString()
                    : $"{SlotAction.EntryCode}-{SlotAction.EndEntryCode}";
            model.Take = Prompt?.FileName;
            model.PromptForZoneGroup = PromptForZoneGroup;
            model.PromptForAccessCode = PromptForAccessCode;
            model.PromptForEvent = PromptForEvent;
            model.PromptForZone = PromptForZone;
            if (TemplateNodes != null)
            {
                var childNodes = new List<Model.TelephoneTemplateNode>();
                foreach (var item in TemplateNodes)
                {
                    var newNode = new Model.TelephoneTemplateNode();
                    item.ApplyToModel(newNode);
                    childNodes.Add(newNode);
                }

                model.TemplateNodes = childNodes;
            }
        }

        public void ParseModel(Model.TelephoneTemplateNode model)
        {
            KeyPress = model.KeyPress;
            Description = model.Description;
            // ActionID is set before the children are parsed, because a non-null ActionID clears
            // the child list.
            ActionID = model.ActionID;
            // The prompt is matched by file name against the parent system's prompts and becomes
            // null if nothing matches. The prompt flags and entry code range are not read back,
            // since they are derived from the action.
            Prompt = AvailablePrompts.FirstOrDefault(t => t.FileName == model.Take);

            // When the model has no child list, the existing children are left in place.
            if (model.TemplateNodes != null)
            {
                var childrenList = new List<TelephoneTemplateNode>();
                foreach (var childNode in model.TemplateNodes)
                {
                    // Each parsed child is owned by this node, so its IsLoneNode check and move
                    // commands operate on this node's list.
                    var newNode = new TelephoneTemplateNode(ParentSystem, this);
                    newNode.ParseModel(childNode);
                    childrenList.Add(newNode);
                }

                this.TemplateNodes = new ObservableCollection<ITelephoneTemplateNode>(childrenList);
            }
        }

        #endregion

        #region Public Methods

        public void ReevaluateCommands()
        {
            // Only commands that have already been created are notified.
            this.moveDownCommand?.RaiseCanExecuteChanged();
            this.moveUpCommand?.RaiseCanExecuteChanged();
        }

        #endregion

        #region Private Methods



        private bool MoveDown_CanExecute()
        {
            // Enabled unless the node is last. With no owner the comparison is null != this, so
            // the command is enabled but Execute does nothing.
            return Owner?.TemplateNodes?.LastOrDefault() != this;
        }

        private void MoveDown_Execute()
        {
            // Remove then Insert at index+1: in a list of three, the node at index 1 is removed
            // leaving two entries, then inserted at 2, which makes it last.
            var nodeIndex = Owner?.TemplateNodes?.IndexOf(this);
            if (nodeIndex != null && nodeIndex >= 0)
            {
                Owner.TemplateNodes.Remove(this);
                Owner.TemplateNodes.Insert(nodeIndex.Value + 1, this);
            }
        }

        private void MoveUp_Execute()
        {
            // MoveUp_CanExecute excludes the first node, so the target index here is at least 0.
            var nodeIndex = Owner?.TemplateNodes?.IndexOf(this);
            if (nodeIndex != null && nodeIndex >= 0)
            {
                Owner.TemplateNodes.Remove(this);
                Owner.TemplateNodes.Insert(nodeIndex.Value - 1, this);
            }
        }



        public static ValidationResult ValidateKey(TelephoneTemplateNode node)
        {
            // A lone node needs no key because its getter hides one anyway.
            if (node.IsLoneNode) return ValidationResult.Success;
            else
                return
                node.KeyPress == null
                    ? new ValidationResult(ApplicationStrings.MustProvideKeyPress, new[] { "KeyPress" })
                    : ValidationResult.Success;
        }

        public static ValidationResult ValidatePrompt(TelephoneTemplateNode node)
        {
            if (node.IsLoneNode) return ValidationResult.Success;
            else if (node.Prompt == null)
                return new ValidationResult(ApplicationStrings.MustProvidePrompt, new[] { "Prompt" });
            else
                return ValidationResult.Success;
        }


        #endregion

        #region Event Handlers


        /// <summary>
        /// Any change to the child list can change which child is first or last, so every child's
        /// move commands are re-evaluated along with IsLeaf. The Remove and Insert calls in the
        /// move methods trigger this on the owner's collection.
        /// </summary>
        private void TemplateNodes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (TemplateNodes != null)
            {
                foreach (var node in TemplateNodes)
                    node.ReevaluateCommands();
            }
            RaisePropertyChanged(() => this.IsLeaf);
        }
        private bool MoveUp_CanExecute()
        {
            // Mirrors MoveDown_CanExecute: enabled unless the node is first in the owner's list.
            return Owner?.TemplateNodes?.FirstOrDefault() != this;
        }
        #endregion

    }
}
