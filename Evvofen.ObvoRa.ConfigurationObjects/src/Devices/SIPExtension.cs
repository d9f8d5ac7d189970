/*
 * Holds one SIP extension as an editable view model. It keeps the extension's identity, SIP
 * credentials, local ports, template or action choice and eight telephone prompts, and raises
 * change notifications on writes. Several getters fill in missing values from the owner and its
 * parent system when first read: the ID, the ports, the template, the defined action and the
 * default prompts. ParseModel loads the state from a SipExtension model and ApplyToModel writes it
 * back. BeginEdit takes a shallow snapshot that CancelEdit restores through the setters, and
 * EndEdit discards it.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    /// <summary>
    /// Whole-object validation is delegated to SIPExtensionValidator.ValidateExtension through the
    /// DataAnnotations CustomValidation attribute, on top of any per-property checks.
    /// </summary>
    [CustomValidation(typeof(SIPExtensionValidator), "ValidateExtension")]
    public class SIPExtension : EvvofenViewModelBase, ISIPExtension, IModelParser<SipExtension>
    {
        /// <summary>
        /// Snapshot taken by BeginEdit and cleared by CancelEdit or EndEdit; null whenever no edit
        /// is in progress.
        /// </summary>
        private SIPExtension _beforeEdit;
        private ulong? _extension;
        private bool _hasAction;
        private int? _id;
        private bool _isLocked;
        private uint? _localRtpPort;
        private uint? _localSIPPort;
        private string _sipPassword;
        private string _sipUser;
        /// <summary>
        /// Cleared whenever HasAction becomes true; a template and an action are kept mutually
        /// exclusive by the two setters.
        /// </summary>
        private int? _templateID;
        /// <summary>
        /// The prompt ID fields stay null until set or until the matching prompt getter fills in
        /// its default while HasAction is true.
        /// </summary>
        private int? _talkPromptID;
        private int? _goodbyePromptID;
        private int? _eventInitiatedPromptID;
        private int? _passwordEntryPromptID;
        private int? _incorrectPasswordPromptID;
        private int? _waitingOnHostPromptID;
        private int? _cannotStartAnnouncementPromptID;
        private int? _errorOccurredPromptID;
        private bool _isBackup;
        private string _authorizationId;

        /// <summary>
        ///     Used to specify that the PW it self is the Extension, and an Action needs to be assigned to this Extension.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="hasAction"></param>
        /// <param name="isLocal"></param>
        public SIPExtension(ISipExtensionOwner owner, bool hasAction, bool isLocal) : this(owner)
        {
            // Both go through their setters, so passing true for hasAction also clears TemplateID;
            // IsLocal has a private setter and is otherwise only set by ParseModel.
            HasAction = hasAction;
            IsLocal = isLocal;
        }

        /// <summary>
        /// Outgoing calls start allowed; the setter can refuse to turn them off, so true is also
        /// the fallback value.
        /// </summary>
        private bool _allowOutgoingCalls = true;

        public SIPExtension(ISipExtensionOwner owner)
        {
            // Owner never changes after construction; ID, the ports, Template and DefinedAction
            // dereference it without null checks.
            Owner = owner;
        }


        //This Ienumerable will be merges with the EditableCollection to create a "Tree/Export" 
        //especially for the Exporting functionality
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // Yields nothing, so an extension adds no child objects to the export tree.
                yield break;
            }
        }

        [Key]
        public int? ID
        {
            get
            {
                // The first read of a null ID takes the next SIP extension ID from the parent
                // system and keeps it, so later reads return the same number without raising a
                // change notification.
                if (!_id.HasValue)
                {
                    // Setting 0 first means a read of ID made while NextSIPExtensionID runs finds
                    // a value and does not start a second allocation.
                    _id = 0;
                    _id = Owner.ParentSystem.NextSIPExtensionID();
                }
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged(() => ID);
                }
            }
        }

        public override string DisplayString
        {
            // For Extension 1234 this gives "Sip Extension 1234"; a null Extension leaves the text
            // ending in a space.
            get { return string.Format("Sip Extension {0}", Extension); }
        }

        public bool AllowOutgoingCalls
        {
            get { return _allowOutgoingCalls; }
            set
            {
                if (_allowOutgoingCalls != value)
                {
                    _allowOutgoingCalls = value;

                    // The cast yields null for a null Owner and the chain stops there. Once a
                    // device list exists, the parent system decides whether the new value is
                    // acceptable, and a failed ValidateOutgoing forces the flag back to true, so
                    // turning calls off can be refused.
                    if (((IActionOwner) Owner)?.ParentSystem?.DeviceList != null)
                        if (!Owner.ParentSystem.ValidateOutgoing())
                            _allowOutgoingCalls = true;

                    // The three dialout IDs and ActionPerformed are announced together with the
                    // flag, so bound views re-read them.
                    RaisePropertyChanged(() => AllowOutgoingCalls);
                    RaisePropertyChanged(() => DialoutActionID);
                    RaisePropertyChanged(() => DialoutLiveActionID);
                    RaisePropertyChanged(() => DialoutDelayedActionID);
                    RaisePropertyChanged(() => ActionPerformed);
                }
            }
        }

        public int? DialoutActionID
        {
            // Each dialout ID comes straight from the parent system's matching action and is null
            // if the owner, system or action is missing.
            get { return ((IActionOwner) Owner)?.ParentSystem?.DialOutIntercomAction?.ID; }
        }

        public int? DialoutLiveActionID
        {
            get { return ((IActionOwner) Owner)?.ParentSystem?.DialOutLiveAction?.ID; }
        }

        public int? DialoutDelayedActionID
        {
            get { return ((IActionOwner) Owner)?.ParentSystem?.DialOutDelayedAction?.ID; }
        }

        public string ActionPerformed
        {
            get
            {
                // A template wins over an action; a locked extension shows a fixed label instead
                // of the template's description, and an action-based extension whose action cannot
                // be resolved shows an empty string.
                if (Template != null)
                {
                    if (IsLocked)
                        return "Template: User Template";

                    return "Template: " + Template.Description;
                }
                if (HasAction)
                {
                    if (DefinedAction != null)
                        return "Action: " + DefinedAction.DisplayString;
                }
                return "";
            }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                // No equality check: every assignment raises both notifications, including the
                // dependent DisplayTemplateString.
                _isLocked = value;
                RaisePropertyChanged(() => IsLocked);
                RaisePropertyChanged(() => DisplayTemplateString);
            }
        }

        public string DisplayTemplateString
        {
            get
            {
                if (_isLocked)
                    return "Template based on Mic Password";
                // If the ID is stale or the extension is local, Template is null and an empty
                // string is returned.
                if (_templateID.HasValue)
                    return Template?.DisplayString ?? "";
                return "";
            }
        }

        public ISipExtensionOwner Owner { get; }

        //
        //  This is the managed template, that will be "cloned" into an extension
        //  
        public int? TemplateID
        {
            get { return _templateID; }
            set
            {
                // Any non-null ID switches HasAction off; HasAction's setter only clears
                // TemplateID when it becomes true, so the two setters do not loop.
                _templateID = value;

                if (_templateID.HasValue)
                    HasAction = false;

                RaisePropertyChanged(() => TemplateID);
                RaisePropertyChanged(() => Template);
            }
        }

        public ITelephoneTemplate Template
        {
            get
            {
                // A template applies only to extensions that are neither action-based nor local;
                // both other cases return null.
                if (!HasAction && !IsLocal)
                {
                    if (!TemplateID.HasValue)
                    {
                        // Reading Template with no ID stored picks the parent system's first
                        // template and stores its ID through the setter, so a read can raise
                        // TemplateID and Template notifications. After Template is set to null,
                        // the next read selects the first template again whenever one exists.
                        var firstTel = Owner.ParentSystem.TelephoneTemplates.FirstOrDefault();
                        if (firstTel != null)
                        {
                            TemplateID = firstTel.ID;
                        }
                    }
                    // The lookup is by stored ID, so an ID that matches no current template yields
                    // null.
                    return Owner.ParentSystem.TelephoneTemplates.FirstOrDefault(
                        t => t.ID == TemplateID);
                }
                return null;
            }
            // Null maps to an empty ID; otherwise only the template's ID is kept.
            set { TemplateID = value == null ? new int?() : value.ID; }
        }

        public int? DefinedActionID { get; set; }

        public VACSAction DefinedAction
        {
            get
            {
                if (HasAction)
                {
                    // The action is looked up among the owner's actions by DefinedActionID.
                    var ac =
                        Owner.Actions.FirstOrDefault(
                            a => a.ID == DefinedActionID);
                    if (ac == null)
                    {
                        // When no action matches, reading this property creates a VACSAction for
                        // the owner, registers it, and records the new action's ID, so a read can
                        // change both the owner's action list and DefinedActionID.
                        ac = new VACSAction(Owner);
                        Owner.AddAction(ac);
                        DefinedActionID = ac.ID;
                    }
                    return ac;
                }
                return null;
            }
        }

        public bool HasAction
        {
            get { return _hasAction; }
            set
            {
                _hasAction = value;
                // Turning HasAction on clears TemplateID; turning it off leaves TemplateID as it
                // was.
                if (_hasAction)
                {
                    TemplateID = null;
                }
                RaisePropertyChanged(() => HasAction);
            }
        }

        public ulong? Extension
        {
            get { return _extension; }
            set
            {
                _extension = value;
                RaisePropertyChanged(() => Extension);
            }
        }

        public string SIPUser
        {
            get { return _sipUser; }
            set
            {
                _sipUser = value;
                RaisePropertyChanged(() => SIPUser);
            }
        }

        public string AuthorizationId
        {
            get
            {
                // The lifted ! gives null when any link in the chain is missing, and ?? true then
                // returns null. The stored ID is returned only when the configuration exists and
                // CanHaveAuthorizationId is true.
                if (!((IActionOwner) Owner)?.ParentSystem?.SipConfiguration?.CanHaveAuthorizationId ?? true)
                    return null;
                return _authorizationId;
            }
            set
            {
                if (_authorizationId != value)
                {
                    // Blank input is stored as null: setting "  " stores null. The comparison uses
                    // the raw input, so setting "" when null is stored still raises a
                    // notification.
                    _authorizationId = string.IsNullOrWhiteSpace(value) ? null : value;
                    RaisePropertyChanged(() => AuthorizationId);
                }
            }
        }

        public string SIPPassword
        {
            // A null password is replaced by an empty string on first read, so this getter never
            // returns null.
            get { return _sipPassword ?? (_sipPassword = ""); }
            set
            {
                if (_sipPassword != value)
                {
                    _sipPassword = value;
                    RaisePropertyChanged(() => SIPPassword);
                }
            }
        }

        /// <summary>
        /// Set only by the constructor that takes isLocal and by ParseModel.
        /// </summary>
        public bool IsLocal { get; private set; }

        /// <summary>
        /// A stored SIP or RTP port equal to any of these is replaced with a newly allocated port
        /// when the port is read.
        /// </summary>
        public static readonly uint[] ForbiddenPorts = { 5060, 5061, 5080, 5081 };

        public bool IsBackup
        {
            get
            {
                // The flag is reported only when the SIP configuration has a non-blank backup
                // proxy host name; otherwise it reads false while the stored value is kept.
                var cfg = ((IActionOwner) Owner)?.ParentSystem?.SipConfiguration;
                if (!string.IsNullOrWhiteSpace(cfg?.BackupProxy?.HostName))
                    return _isBackup;
                return false;
            }
            set
            {
                if (_isBackup != value)
                {
                    _isBackup = value;
                    RaisePropertyChanged(() => IsBackup);
                }
            }
        }

        public string LocalIP
        {
            get { return ((IActionOwner) Owner)?.ParentSystem?.SipConfiguration?.LocalSipIpAddress; }
        }

        public string UserDomain
        {
            // A null owner yields Device.EmptyIP here and in StunServerIp, while the port and
            // outbound proxy getters give null instead.
            get { return Owner != null ? Owner.UserDomain : Device.EmptyIP; }
        }

        public string StunServerIp
        {
            get { return Owner != null ? Owner.StunServer?.HostName : Device.EmptyIP; }
        }

        public int? StunServerPort
        {
            get { return Owner?.StunServer?.Port; }
        }

        public string OutgoingProxyIp
        {
            get { return Owner?.OutboundProxy?.HostName; }
        }

        public int? OutgoingProxyPort
        {
            get { return Owner?.OutboundProxy?.Port; }
        }

        public uint? LocalSIPPort
        {
            get
            {
                // A missing or forbidden port is replaced by the owner's next SIP port on read,
                // without a change notification. For example, a stored 5060 is replaced on its
                // next read.
                if (!_localSIPPort.HasValue ||
                    ForbiddenPorts.Contains(_localSIPPort.GetValueOrDefault()))
                {
                    // Setting 0 first makes a read during NextSIPPort see a value and not start
                    // another allocation.
                    _localSIPPort = 0;
                    _localSIPPort = Owner.NextSIPPort();
                }
                return _localSIPPort;
            }
            set
            {
                _localSIPPort = value;
                RaisePropertyChanged(() => LocalSIPPort);
            }
        }

        public uint? LocalRTPPort
        {
            get
            {
                // RTP ports must be even as well as allowed: a stored 10001 is odd and is
                // reallocated through NextRTPPort, while 10000 is kept. The HasValue test runs
                // first, so the modulo is never evaluated on a null value here.
                if (!_localRtpPort.HasValue ||
                    _localRtpPort%2 == 1 ||
                    ForbiddenPorts.Contains(_localRtpPort.GetValueOrDefault()))
                {
                    _localRtpPort = 0;
                    _localRtpPort = Owner.NextRTPPort();
                }
                return _localRtpPort;
            }
            set
            {
                _localRtpPort = value;
                RaisePropertyChanged(() => LocalRTPPort);
            }
        }

        [Hidden]
        public IEnumerable<IVacsTake> AvailablePrompts
        {
            // Supplies the choices for the prompt lookups that follow; null when the owner or
            // parent system is missing.
            get { return ((IActionOwner) Owner)?.ParentSystem?.TelephonePrompts; }
        }

        [MediumField]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof (ApplicationStrings), Name = "TalkPrompt",
            Description = "ttTalkPrompt")]
        [VisibilityControlled("HasAction")]
        [ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
        [Resettable]
        public IVacsTake TalkPrompt
        {
            get
            {
                // Prompts apply only to action-based extensions; for any other extension this
                // getter returns null whatever ID is stored.
                if (!HasAction) return null;
                if (((IActionOwner) Owner)?.ParentSystem?.TelephonePrompts != null)
                {
                    // With no ID stored, the prompt whose ID is 9102 becomes the default and its
                    // ID is saved through the setter, so reading the prompt can raise TalkPromptID
                    // notifications. If that prompt does not exist, the ID stays null and null is
                    // returned.
                    if (!TalkPromptID.HasValue)
                    {
                        var tp =
                            Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                                p => p.ID == 9102);
                        if (tp != null) TalkPromptID = tp.ID;
                    }

                    // The stored ID is resolved against the current prompt list; an ID that no
                    // longer matches any prompt yields null.
                    return
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.ID == TalkPromptID);
                }
                return null;
            }
            // The setter keeps only the prompt's ID, or clears it for null, and works whether or
            // not HasAction is true.
            set { TalkPromptID = value == null ? new int?() : value.ID; }
        }

        [Hidden]
        public int? TalkPromptID
        {
            get { return _talkPromptID; }
            set
            {
                // The ID setter raises notifications only on a real change, for both the ID and
                // the resolved prompt.
                if (_talkPromptID != value)
                {
                    _talkPromptID = value;
                    RaisePropertyChanged(() => TalkPromptID);
                    RaisePropertyChanged(() => TalkPrompt);
                }
            }
        }

        [MediumField]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof (ApplicationStrings), Name = "GoodbyePrompt",
            Description = "ttGoodbyePrompt")]
        [ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
        [VisibilityControlled("HasAction")]
        [Resettable]
        public IVacsTake GoodbyePrompt
        {
            get
            {
                // Same flow as TalkPrompt: null unless HasAction, defaulting to the prompt whose
                // ID is 9101 and saving that ID on first read.
                if (!HasAction) return null;
                if (((IActionOwner) Owner)?.ParentSystem?.TelephonePrompts != null)
                {
                    if (!GoodbyePromptID.HasValue)
                    {
                        var tp =
                            Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                                p => p.ID == 9101);
                        if (tp != null) GoodbyePromptID = tp.ID;
                    }

                    return
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.ID == GoodbyePromptID);
                }
                return null;
            }
            set { GoodbyePromptID = value == null ? new int?() : value.ID; }
        }

        [Hidden]
        public int? GoodbyePromptID
        {
            get { return _goodbyePromptID; }
            set
            {
                if (_goodbyePromptID != value)
                {
                    _goodbyePromptID = value;
                    RaisePropertyChanged(() => GoodbyePromptID);
                    RaisePropertyChanged(() => GoodbyePrompt);
                }
            }
        }

        [MediumField]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof (ApplicationStrings),
            Name = "EventInitiatedPrompt", Description = "ttEventInitiatedPrompt")]
        [ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
        [VisibilityControlled("HasAction")]
        [Resettable]
        public IVacsTake EventInitiatedPrompt
        {
            get
            {
                // Same flow as TalkPrompt, with 9103 as the default prompt ID.
                if (!HasAction) return null;
                if (((IActionOwner) Owner)?.ParentSystem?.TelephonePrompts != null)
                {
                    if (!EventInitiatedPromptID.HasValue)
                    {
                        var tp =
                            Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                                p => p.ID == 9103);
                        if (tp != null) EventInitiatedPromptID = tp.ID;
                    }

                    return
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.ID == EventInitiatedPromptID);
                }
                return null;
            }
            set { EventInitiatedPromptID = value == null ? new int?() : value.ID; }
        }

        [Hidden]
        public int? EventInitiatedPromptID
        {
            get { return _eventInitiatedPromptID; }
            set
            {
                if (_eventInitiatedPromptID != value)
                {
                    _eventInitiatedPromptID = value;
                    RaisePropertyChanged(() => EventInitiatedPromptID);
                    RaisePropertyChanged(() => EventInitiatedPrompt);
                }
            }
        }

        [MediumField]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof (ApplicationStrings),
            Name = "PasswordEntryPrompt", Description = "ttPasswordEntryPrompt")]
        [ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
        [VisibilityControlled("HasAction")]
        [AdvancedProperty]
        [Resettable]
        public IVacsTake PasswordEntryPrompt
        {
            get
            {
                // Same flow as TalkPrompt, with 9308 as the default prompt ID.
                if (!HasAction) return null;
                if (((IActionOwner) Owner)?.ParentSystem?.TelephonePrompts != null)
                {
                    if (!PasswordEntryPromptID.HasValue)
                    {
                        var tp =
                            Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                                p => p.ID == 9308);
                        if (tp != null) PasswordEntryPromptID = tp.ID;
                    }

                    return
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.ID == PasswordEntryPromptID);
                }
                else return null;
            }
            set { PasswordEntryPromptID = value == null ? new int?() : value.ID; }
        }

        [Hidden]
        public int? PasswordEntryPromptID
        {
            get { return _passwordEntryPromptID; }
            set
            {
                if (_passwordEntryPromptID != value)
                {
                    _passwordEntryPromptID = value;
                    RaisePropertyChanged(() => PasswordEntryPromptID);
                    RaisePropertyChanged(() => PasswordEntryPrompt);
                }
            }
        }

        [MediumField]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof (ApplicationStrings),
            Name = "IncorrectPasswordPrompt", Description = "ttIncorrectPasswordPrompt")]
        [ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
        [VisibilityControlled("HasAction")]
        [AdvancedProperty]
        [Resettable]
        public IVacsTake IncorrectPasswordPrompt
        {
            get
            {
                // Same flow as TalkPrompt, with 9401 as the default prompt ID.
                if (!HasAction) return null;
                if (((IActionOwner) Owner)?.ParentSystem?.TelephonePrompts != null)
                {
                    if (!IncorrectPasswordPromptID.HasValue)
                    {
                        var tp =
                            Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                                p => p.ID == 9401);
                        if (tp != null) IncorrectPasswordPromptID = tp.ID;
                    }

                    return
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.ID == IncorrectPasswordPromptID);
                }
                else return null;
            }
            set { IncorrectPasswordPromptID = value == null ? new int?() : value.ID; }
        }

        [Hidden]
        public int? IncorrectPasswordPromptID
        {
            get { return _incorrectPasswordPromptID; }
            set
            {
                if (_incorrectPasswordPromptID != value)
                {
                    _incorrectPasswordPromptID = value;
                    RaisePropertyChanged(() => IncorrectPasswordPrompt);
                    RaisePropertyChanged(() => IncorrectPasswordPromptID);
                }
            }
        }

        [MediumField]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof (ApplicationStrings),
            Name = "WaitingOnHostPrompt", Description = "ttWaitingOnHostPrompt")]
        [ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
        [VisibilityControlled("HasAction")]
        [AdvancedProperty]
        [Resettable]
        public IVacsTake WaitingOnHostPrompt
        {
            get
            {
                // Same flow as TalkPrompt, with 9402 as the default prompt ID.
                if (!HasAction) return null;
                if (((IActionOwner) Owner)?.ParentSystem?.TelephonePrompts != null)
                {
                    if (!WaitingOnHostPromptID.HasValue)
                    {
                        var tp =
                            Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                                p => p.ID == 9402);
                        if (tp != null) WaitingOnHostPromptID = tp.ID;
                    }

                    return
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.ID == WaitingOnHostPromptID);
                }
                else return null;
            }
            set { WaitingOnHostPromptID = value == null ? new int?() : value.ID; }
        }

        [Hidden]
        public int? WaitingOnHostPromptID
        {
            get { return _waitingOnHostPromptID; }
            set
            {
                if (_waitingOnHostPromptID != value)
                {
                    _waitingOnHostPromptID = value;
                    RaisePropertyChanged(() => WaitingOnHostPromptID);
                    RaisePropertyChanged(() => WaitingOnHostPrompt);
                }
            }
        }

        [MediumField]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof (ApplicationStrings),
            Name = "CannotStartAnnouncementPrompt", Description = "ttCannotStartAnnouncementPrompt")]
        [ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
        [VisibilityControlled("HasAction")]
        [AdvancedProperty]
        [Resettable]
        public IVacsTake CannotStartAnnouncementPrompt
        {
            get
            {
                // Same flow as TalkPrompt, with 9403 as the default prompt ID.
                if (!HasAction) return null;
                if (((IActionOwner) Owner)?.ParentSystem?.TelephonePrompts != null)
                {
                    if (!CannotStartAnnouncementPromptID.HasValue)
                    {
                        var tp =
                            Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                                p => p.ID == 9403);
                        if (tp != null) CannotStartAnnouncementPromptID = tp.ID;
                    }

                    return
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.ID == CannotStartAnnouncementPromptID);
                }
                else return null;
            }
            set { CannotStartAnnouncementPromptID = value == null ? new int?() : value.ID; }
        }

        [Hidden]
        public int? CannotStartAnnouncementPromptID
        {
            get { return _cannotStartAnnouncementPromptID; }
            set
            {
                if (_cannotStartAnnouncementPromptID != value)
                {
                    _cannotStartAnnouncementPromptID = value;
                    RaisePropertyChanged(() => CannotStartAnnouncementPromptID);
                    RaisePropertyChanged(() => CannotStartAnnouncementPrompt);
                }
            }
        }

        [MediumField]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof (ApplicationStrings),
            Name = "ErrorOccurredPrompt", Description = "ttErrorOccurredPrompt")]
        [ItemLookupField("AvailablePrompts", "DisplayString", SortMemberPath = "DisplayString")]
        [VisibilityControlled("HasAction")]
        [AdvancedProperty]
        [Resettable]
        public IVacsTake ErrorOccurredPrompt
        {
            get
            {
                // Same flow as TalkPrompt, with 9404 as the default prompt ID.
                if (!HasAction) return null;
                if (((IActionOwner) Owner)?.ParentSystem?.TelephonePrompts != null)
                {
                    if (!ErrorOccurredPromptID.HasValue)
                    {
                        var tp =
                            Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                                p => p.ID == 9404);
                        if (tp != null) ErrorOccurredPromptID = tp.ID;
                    }

                    return
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.ID == ErrorOccurredPromptID);
                }
                else return null;
            }
            set { ErrorOccurredPromptID = value == null ? new int?() : value.ID; }
        }

        [Hidden]
        public int? ErrorOccurredPromptID
        {
            get { return _errorOccurredPromptID; }
            set
            {
                if (_errorOccurredPromptID != value)
                {
                    _errorOccurredPromptID = value;
                    RaisePropertyChanged(() => ErrorOccurredPrompt);
                    RaisePropertyChanged(() => ErrorOccurredPromptID);
                }
            }
        }

        public static void ValidateOutgoing(VACS vacs)
        {
        }

        public ISIPExtension Clone()
        {
            // MemberwiseClone makes a shallow copy: the copy shares Owner and every referenced
            // object, and only the field values themselves are duplicated.
            return (MemberwiseClone() as ISIPExtension);
        }

        public override void BeginEdit()
        {
            // Only the first BeginEdit takes a snapshot, so nested or repeated calls keep the
            // state from before the first one until CancelEdit or EndEdit clears it.
            if (_beforeEdit == null) _beforeEdit = (Clone() as SIPExtension);

            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (_beforeEdit != null)
            {
                // HasAction is restored before Template because each setter clears the other.
                // Restoring Template after it keeps the snapshot's template. DefinedActionID is
                // not restored here.
                HasAction = _beforeEdit.HasAction;
                // The snapshot's fields are read directly for these three because their getters
                // can return false or null depending on the current SIP configuration. The
                // AllowOutgoingCalls setter can still refuse to restore false.
                AllowOutgoingCalls = _beforeEdit._allowOutgoingCalls;
                IsBackup = _beforeEdit._isBackup;
                AuthorizationId = _beforeEdit._authorizationId;
                Extension = _beforeEdit.Extension;
                IsLocked = _beforeEdit.IsLocked;
                // Restoring goes through the public setters, so every restored value raises its
                // change notification.
                LocalSIPPort = _beforeEdit.LocalSIPPort;
                LocalRTPPort = _beforeEdit.LocalRTPPort;
                SIPPassword = _beforeEdit.SIPPassword;
                SIPUser = _beforeEdit.SIPUser;
                Template = _beforeEdit.Template;
                PasswordEntryPromptID = _beforeEdit.PasswordEntryPromptID;
                TalkPromptID = _beforeEdit.TalkPromptID;
                GoodbyePromptID = _beforeEdit.GoodbyePromptID;
                EventInitiatedPromptID = _beforeEdit.EventInitiatedPromptID;
                IncorrectPasswordPromptID = _beforeEdit.IncorrectPasswordPromptID;
                WaitingOnHostPromptID = _beforeEdit.WaitingOnHostPromptID;
                CannotStartAnnouncementPromptID = _beforeEdit.CannotStartAnnouncementPromptID;
                ErrorOccurredPromptID = _beforeEdit.ErrorOccurredPromptID;
            }
            // The snapshot is dropped even when none was taken, so the next BeginEdit starts from
            // the current state.
            _beforeEdit = null;
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            // Ending an edit keeps the current values and discards the snapshot.
            _beforeEdit = null;
            base.EndEdit();
        }


        public void ApplyToModel(SipExtension model)
        {
            // Reading ID allocates one when none is stored, so the model always receives an ID
            // here.
            if (ID.HasValue)
                model.ID = ID.Value;

            model.AllowOutgoingCalls = AllowOutgoingCalls;

            // Reading each prompt getter can store a default ID first, so the ID copied on the
            // next line may be that default. A prompt that resolves to null leaves the model's
            // existing file name untouched.
            if (CannotStartAnnouncementPrompt != null) model.CannotStartAnnouncementPrompt = CannotStartAnnouncementPrompt.FileName;

            model.CannotStartAnnouncementPromptID = CannotStartAnnouncementPromptID;
            model.DefinedActionID = DefinedActionID;
            model.DialoutActionID = DialoutActionID;
            model.DialoutDelayedActionID = DialoutDelayedActionID;
            model.DialoutLiveActionID = DialoutLiveActionID;

            // Reading DefinedAction can create and register an action when HasAction is true and
            // no action matches DefinedActionID. The range is the entry code alone, or start and
            // end joined by a hyphen: EntryCode 100 with EndEntryCode 199 gives "100-199", and
            // with no end it gives "100".
            if (DefinedAction != null)
                model.EntryCodeRange = DefinedAction.EndEntryCode == null
                    ? DefinedAction.EntryCode.ToString()
                    : string.Format("{0}-{1}", DefinedAction.EntryCode, DefinedAction.EndEntryCode);

            if (ErrorOccurredPrompt != null) model.ErrorOccurredPrompt = ErrorOccurredPrompt.FileName;

            model.ErrorOccurredPromptID = ErrorOccurredPromptID;

            if (EventInitiatedPrompt != null) model.EventInitiatedPrompt = EventInitiatedPrompt.FileName;

            model.EventInitiatedPromptID = EventInitiatedPromptID;
            model.Extension = Extension;

            if (GoodbyePrompt != null) model.GoodbyePrompt = GoodbyePrompt.FileName;

            model.GoodbyePromptID = GoodbyePromptID;
            model.HasAction = HasAction;

            if (IncorrectPasswordPrompt != null) model.IncorrectPasswordPrompt = IncorrectPasswordPrompt.FileName;

            model.IncorrectPasswordPromptID = IncorrectPasswordPromptID;
            model.IsLocal = IsLocal;
            model.IsLocked = IsLocked;
            model.LocalIp = LocalIP;
            model.UserDomain = UserDomain;
            // Proxy, STUN and outbound proxy details come from the owner, not from this object,
            // and are null when the owner or the server entry is missing.
            model.Proxy = Owner?.Proxy?.HostName;
            model.ProxyPort = Owner?.Proxy?.Port;
            model.StunServer = StunServerIp;
            model.StunServerPort = StunServerPort;
            model.OutboundProxy = OutgoingProxyIp;
            model.OutboundPort = OutgoingProxyPort;
            model.LocalRtpPort = LocalRTPPort;
            model.LocalSipPort = LocalSIPPort;
            // Reading the port getters above can allocate ports; IsBackup writes false when no
            // backup proxy host is configured.
            model.IsBackup = IsBackup;

            if (PasswordEntryPrompt != null) model.PasswordEntryPrompt = PasswordEntryPrompt.FileName;

            model.PasswordEntryPromptID = PasswordEntryPromptID;
            model.AuthorizationId = AuthorizationId;
            model.SipUser = SIPUser;
            model.SipPassword = SIPPassword;

            if (TalkPrompt != null) model.TalkPrompt = TalkPrompt.FileName;

            model.TalkPromptID = TalkPromptID;
            model.TemplateID = TemplateID;

            if (WaitingOnHostPrompt != null) model.WaitingOnHostPrompt = WaitingOnHostPrompt.FileName;

            model.WaitingOnHostPromptID = WaitingOnHostPromptID;
            // The registration timeout comes from the parent system's SIP configuration and is
            // null if any link is missing.
            model.RegistrationTimeoutSeconds = ((IActionOwner) Owner)?.ParentSystem?.SipConfiguration?.RegistrationTimeoutSeconds;
        }

        public void ParseModel(SipExtension model)
        {
            // ID is set first; AllowOutgoingCalls goes through its setter and can be forced back
            // to true by the parent system's check.
            ID = model.ID;
            AllowOutgoingCalls = model.AllowOutgoingCalls;

            // Prompts are restored only when a parent system is reachable. A stored ID wins, and
            // otherwise the prompt is looked up by file name. A file name with no matching prompt
            // clears the ID through the setter.
            if (((IActionOwner) Owner)?.ParentSystem != null)
            {
                if (model.CannotStartAnnouncementPromptID.HasValue)
                {
                    CannotStartAnnouncementPromptID = model.CannotStartAnnouncementPromptID;
                }
                else if (model.CannotStartAnnouncementPrompt != null)
                {
                    // This goes through the prompt setter, which keeps only the ID; it works
                    // regardless of HasAction.
                    CannotStartAnnouncementPrompt =
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.FileName == model.CannotStartAnnouncementPrompt);
                }

                if (model.ErrorOccurredPromptID.HasValue)
                {
                    ErrorOccurredPromptID = model.ErrorOccurredPromptID;
                }
                else if (model.ErrorOccurredPrompt != null)
                {
                    ErrorOccurredPrompt =
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.FileName == model.ErrorOccurredPrompt);
                }

                if (model.EventInitiatedPromptID.HasValue)
                {
                    EventInitiatedPromptID = model.EventInitiatedPromptID;
                }
                else if (model.EventInitiatedPrompt != null)
                {
                    EventInitiatedPrompt =
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.FileName == model.EventInitiatedPrompt);
                }

                if (model.GoodbyePromptID.HasValue)
                {
                    GoodbyePromptID = model.GoodbyePromptID;
                }
                else if (model.GoodbyePrompt != null)
                {
                    GoodbyePrompt =
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.FileName == model.GoodbyePrompt);
                }

                if (model.IncorrectPasswordPromptID.HasValue)
                {
                    IncorrectPasswordPromptID = model.IncorrectPasswordPromptID;
                }
                else if (model.IncorrectPasswordPrompt != null)
                {
                    IncorrectPasswordPrompt =
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.FileName == model.IncorrectPasswordPrompt);
                }

                if (model.PasswordEntryPromptID.HasValue)
                {
                    PasswordEntryPromptID = model.PasswordEntryPromptID;
                }
                else if (model.PasswordEntryPrompt != null)
                {
                    PasswordEntryPrompt =
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.FileName == model.PasswordEntryPrompt);
                }

                if (model.TalkPromptID.HasValue)
                {
                    TalkPromptID = model.TalkPromptID;
                }
                else if (model.TalkPrompt != null)
                {
                    TalkPrompt =
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.FileName == model.TalkPrompt);
                }

                if (model.WaitingOnHostPromptID.HasValue)
                {
                    WaitingOnHostPromptID = model.WaitingOnHostPromptID;
                }
                else if (model.WaitingOnHostPrompt != null)
                {
                    WaitingOnHostPrompt =
                        Owner.ParentSystem.TelephonePrompts.FirstOrDefault(
                            p => p.FileName == model.WaitingOnHostPrompt);
                }
            }

            // IsBackup is stored as given even when no backup proxy exists; the getter hides it in
            // that case.
            IsBackup = model.IsBackup;
            DefinedActionID = model.DefinedActionID;
            Extension = model.Extension;
            // HasAction is applied before TemplateID, so a model carrying both HasAction true and
            // a template ID ends with the template set and HasAction false.
            HasAction = model.HasAction;
            IsLocal = model.IsLocal;
            IsLocked = model.IsLocked;
            // Ports are stored as given; a missing, forbidden or odd RTP value is only replaced
            // the next time the port is read.
            LocalRTPPort = model.LocalRtpPort;
            LocalSIPPort = model.LocalSipPort;
            SIPUser = model.SipUser;
            SIPPassword = model.SipPassword;
            AuthorizationId = model.AuthorizationId;
            TemplateID = model.TemplateID;
        }
    }
}
