/*
 * Holds the outbound side of a trunk's settings as an editable view model whose properties are
 * grouped for display under Authentication, CallID, Miscellaneous and SipOptions. ParseModel
 * copies values in from a Trunk model and ApplyToModel writes them back. While the user edits,
 * BeginEdit keeps a shallow snapshot that CancelEdit copies back and EndEdit discards, and each of
 * the three calls is forwarded to the nested OutboundProxy. AuthenticationUsername and
 * FromUsername fall back to Username when blank, and FromDomain falls back to Realm. A class-level
 * validator requires credentials only when Register is set.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks
{
    /// <summary>
    /// The validator is looked up by the method name in this string, so renaming
    /// ValidateAuthenticationCredentials without updating it breaks validation.
    /// </summary>
    [CustomValidation(typeof(OutboundTrunkConfiguration), "ValidateAuthenticationCredentials")]
    public class OutboundTrunkConfiguration : EvvofenViewModelBase, IOutboundTrunkConfiguration, IModelParser<Trunk>
    {
        /// <summary>
        /// Owning trunk configuration, passed once at construction and never reassigned.
        /// </summary>
        private TrunkConfiguration Parent { get; }
        /// <summary>
        /// Snapshot taken by the first BeginEdit and cleared by CancelEdit or EndEdit; null means
        /// no edit is in progress.
        /// </summary>
        private OutboundTrunkConfiguration _beforeEdit;

        public OutboundTrunkConfiguration(TrunkConfiguration parent)
        {
            Parent = parent;
        }

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Register")]
        public bool Register
        {
            get { return _register; }
            set { if (_register != value) { _register = value; RaisePropertyChanged(() => Register); } }
        }
        private bool _register;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Schema")]
        [MediumField]
        public TrunkAuthenticationSchema? Schema
        {
            get { return _schema; }
            set { if (_schema != value) { _schema = value; RaisePropertyChanged(() => Schema); } }
        }
        private TrunkAuthenticationSchema? _schema;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Realm")]
        public string Realm
        {
            get { return _realm; }
            // FromDomain is also announced because its getter falls back to Realm when its own
            // value is blank, so a Realm change can change what FromDomain shows.
            set { if (_realm != value) { _realm = value; RaisePropertyChanged(() => Realm); RaisePropertyChanged(() => FromDomain); } }
        }
        private string _realm;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Username")]
        [MediumField]
        public string Username
        {
            get { return _username; }
            // AuthenticationUsername and FromUsername are announced too because both fall back to
            // Username when blank.
            set { if (_username != value) { _username = value; RaisePropertyChanged(() => Username); RaisePropertyChanged(() => AuthenticationUsername); RaisePropertyChanged(() => FromUsername); } }
        }
        private string _username;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "AuthUsername")]
        [MediumField]
        public string AuthenticationUsername
        {
            // A blank or whitespace-only stored value reads as Username. For example, with
            // Username "alice" and the stored value " ", the getter returns "alice".
            get { return string.IsNullOrWhiteSpace(_authenticationUsername) ? this.Username : _authenticationUsername; }
            // Compares against the stored field, not the getter, so setting the value that the
            // fallback currently shows still stores it and stops it following Username.
            set { if (_authenticationUsername != value) { _authenticationUsername = value; RaisePropertyChanged(() => AuthenticationUsername); } }
        }
        private string _authenticationUsername;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Password")]
        [MediumField]
        public string Password
        {
            get { return _password; }
            set { if (_password != value) { _password = value; RaisePropertyChanged(() => Password); } }
        }
        private string _password;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "DistinctTo")]
        public string DistinctTo
        {
            get { return _distinctTo; }
            set { if (_distinctTo != value) { _distinctTo = value; RaisePropertyChanged(() => DistinctTo); } }
        }
        private string _distinctTo;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "CallerIdIn")]
        public bool? CallerIdInFrom
        {
            get { return _callerIdInFrom; }
            set { if (_callerIdInFrom != value) { _callerIdInFrom = value; RaisePropertyChanged(() => CallerIdInFrom); } }
        }
        private bool? _callerIdInFrom;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Extension")]
        [MediumField]
        public string Extension
        {
            get { return _extension; }
            set { if (_extension != value) { _extension = value; RaisePropertyChanged(() => Extension); } }
        }
        private string _extension;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "ExtensionInContact")]
        public bool ExtensionInContact
        {
            // The backing field's name differs from the property's; CancelEdit and ApplyToModel go
            // through the property, so they are unaffected.
            get { return _extensionInContract; }
            set { if (_extensionInContract != value) { _extensionInContract = value; RaisePropertyChanged(() => ExtensionInContact); } }
        }
        private bool _extensionInContract;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Proxy")]
        [MediumField]
        public string Proxy
        {
            get { return _proxy; }
            set { if (_proxy != value) { _proxy = value; RaisePropertyChanged(() => Proxy); } }
        }
        private string _proxy;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "ExpireSeconds")]
        [Range(5, 3600)]
        [SmallField]
        public int? ExpireSeconds
        {
            get { return _expireSeconds; }
            set { if (_expireSeconds != value) { _expireSeconds = value; RaisePropertyChanged(() => ExpireSeconds); } }
        }
        /// <summary>
        /// Starts at the upper end of its Range, so a new configuration begins valid. It is
        /// nullable, unlike RetrySeconds, so it can also be left empty.
        /// </summary>
        private int? _expireSeconds = 3600;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "RetrySeconds")]
        [Range(5, 3600)]
        [SmallField]
        public int RetrySeconds
        {
            get { return _retrySeconds; }
            set { if (_retrySeconds != value) { _retrySeconds = value; RaisePropertyChanged(() => RetrySeconds); } }
        }
        /// <summary>
        /// Starts at the lower end of the same 5–3600 range.
        /// </summary>
        private int _retrySeconds = 5;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "FromUser")]
        [MediumField]
        public string FromUsername
        {
            get
            {
                // Same fallback rule as AuthenticationUsername: blank or whitespace reads as
                // Username.
                if (string.IsNullOrWhiteSpace(_fromUsername))
                    return this.Username;
                else
                    return _fromUsername;
            }
            set
            {
                if (_fromUsername != value)
                {
                    _fromUsername = value;
                    RaisePropertyChanged(() => FromUsername);
                }
            }
        }
        private string _fromUsername;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "FromDomain")]
        [MediumField]
        public string FromDomain
        {
            get
            {
                // Blank or whitespace reads as Realm, so an empty FromDomain follows later Realm
                // changes (Realm's setter raises the notification).
                if (string.IsNullOrWhiteSpace(_fromDomain))
                    return this.Realm;
                else
                    return _fromDomain;
            }
            set
            {
                if (_fromDomain != value)
                {
                    _fromDomain = value;
                    RaisePropertyChanged(() => FromDomain);
                }
            }
        }
        private string _fromDomain;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Authentication")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "RegisterTransport")]
        [MediumField]
        public TrunkAuthenticationRegisterTransports? RegisterTransport
        {
            get { return _registerTransport; }
            set { if (_registerTransport != value) { _registerTransport = value; RaisePropertyChanged(() => RegisterTransport); } }
        }
        private TrunkAuthenticationRegisterTransports? _registerTransport;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "CallID")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "CallerIdType")]
        [MediumField]
        public CallerIdTypes CallerIdType
        {
            get { return _callerIdType; }
            set { if (_callerIdType != value) { _callerIdType = value; RaisePropertyChanged(() => CallerIdType); } }
        }
        private CallerIdTypes _callerIdType = CallerIdTypes.Raw;


        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "CallID")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "PassCalleeId")]
        public bool PassCalleeId
        {
            get { return _passCalleeId; }
            set { if (_passCalleeId != value) { _passCalleeId = value; RaisePropertyChanged(() => PassCalleeId); } }
        }
        private bool _passCalleeId = true;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "Miscellaneous")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "ManualRedirect")]
        public bool ManualRedirect
        {
            get { return _manualRedirect; }
            set { if (_manualRedirect != value) { _manualRedirect = value; RaisePropertyChanged(() => ManualRedirect); } }
        }
        private bool _manualRedirect = true;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "SipOptions")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "OutboundProxy")]
        [MediumField]
        [ValidateObject]
        public IpLocation OutboundProxy
        {
            // The setter compares references, so replacing the proxy with an equal but different
            // instance still raises a change.
            get { return _outboundProxy; }
            set { if (_outboundProxy != value) { _outboundProxy = value; RaisePropertyChanged(() => OutboundProxy); } }
        }
        private IpLocation _outboundProxy;

        [GroupDisplay(ResourceType = typeof(ApplicationStrings), Name = "SipOptions")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "SendDisplayUpdate")]
        public bool SendDisplayUpdate
        {
            get { return _sendDisplayUpdate; }
            set { if (_sendDisplayUpdate != value) { _sendDisplayUpdate = value; RaisePropertyChanged(() => SendDisplayUpdate); } }
        }
        private bool _sendDisplayUpdate;

        /// <summary>
        /// Reports no owned children. The outbound proxy's edit lifecycle is instead forwarded by
        /// hand in BeginEdit, CancelEdit and EndEdit.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }

        [Hidden]
        public override string DisplayString => "Outbound Trunk";

        public override void BeginEdit()
        {
            // Only the first BeginEdit takes a snapshot, so nested or repeated calls keep the
            // state from before the outermost edit.
            if (_beforeEdit == null)
                _beforeEdit = this.MemberwiseClone() as OutboundTrunkConfiguration;

            // MemberwiseClone is shallow, so the snapshot shares the same OutboundProxy instance.
            // The proxy therefore has to keep its own edit state, and CancelEdit never restores it
            // from the snapshot.
            OutboundProxy?.BeginEdit();
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            // Without a snapshot, for example when BeginEdit was never called, no properties are
            // restored, but the proxy and the base class are still cancelled.
            if (_beforeEdit != null)
            {
                // AuthenticationUsername, FromUsername and FromDomain are restored from the
                // snapshot's stored fields rather than its getters, so blank values keep following
                // Username or Realm after a cancel.
                AuthenticationUsername = _beforeEdit._authenticationUsername;
                // Each setter raises a change only when the value differs, so only the fields
                // altered during the edit notify listeners.
                CallerIdInFrom = _beforeEdit.CallerIdInFrom;
                DistinctTo = _beforeEdit.DistinctTo;
                ExpireSeconds = _beforeEdit.ExpireSeconds;
                Extension = _beforeEdit.Extension;
                ExtensionInContact = _beforeEdit.ExtensionInContact;
                FromDomain = _beforeEdit._fromDomain;
                FromUsername = _beforeEdit._fromUsername;
                // Restoring Username also re-announces AuthenticationUsername and FromUsername, so
                // fields that fall back to it refresh even when their stored values are unchanged.
                Username = _beforeEdit.Username;
                Password = _beforeEdit.Password;
                Proxy = _beforeEdit.Proxy;
                Realm = _beforeEdit.Realm;
                Register = _beforeEdit.Register;
                RegisterTransport = _beforeEdit.RegisterTransport;
                RetrySeconds = _beforeEdit.RetrySeconds;
                Schema = _beforeEdit.Schema;
                ManualRedirect = _beforeEdit.ManualRedirect;
                CallerIdType = _beforeEdit.CallerIdType;
                PassCalleeId = _beforeEdit.PassCalleeId;
                SendDisplayUpdate = _beforeEdit.SendDisplayUpdate;
            }

            // Reverts the proxy's own fields through its edit state, because the snapshot holds
            // the same instance rather than a copy.
            OutboundProxy?.CancelEdit();

            // Cleared before base.CancelEdit so that the next BeginEdit takes a fresh snapshot.
            _beforeEdit = null;
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            // Commits the proxy first, then drops the snapshot so that a later CancelEdit cannot
            // revert the committed values.
            OutboundProxy?.EndEdit();
            _beforeEdit = null;
            base.EndEdit();
        }

        public void ApplyToModel(Trunk trunk)
        {
            // Writes the getter's value, so a blank authentication username is saved as Username.
            // For example, Username "alice" with no authentication username stores "alice". On the
            // next ParseModel that becomes an explicit value that no longer follows Username.
            // FromUsername and FromDomain behave the same way.
            trunk.OutboundAuthenticationUsername = AuthenticationUsername;
            trunk.CallerIdInFrom = CallerIdInFrom;
            trunk.DistinctTo = DistinctTo;
            trunk.OutboundExpireSeconds = ExpireSeconds;
            trunk.OutboundExtension = Extension;
            trunk.ExtensionInContact = ExtensionInContact;
            trunk.FromDomain = FromDomain;
            trunk.FromUser = FromUsername;
            trunk.OutboundUsername = Username;
            trunk.OutboundPassword = Password;
            trunk.Proxy = Proxy;
            trunk.Realm = Realm;
            trunk.Register = Register;
            trunk.RegisterTransport = RegisterTransport;
            trunk.RetrySeconds = RetrySeconds;
            trunk.OutboundAuthenticationSchema = Schema;
            trunk.ManualRedirect = ManualRedirect;
            trunk.CallerIdType = CallerIdType;
            trunk.PassCalleeId = PassCalleeId;
            // With no proxy the model receives null; otherwise it receives the proxy's string
            // form.
            trunk.OutboundProxy = OutboundProxy?.ToString();
            trunk.OutboundSendDisplayUpdate = SendDisplayUpdate;
        }

        public void ParseModel(Trunk trunk)
        {
            // Model values go straight into the setters, so a null or blank value here turns the
            // fallback back on.
            AuthenticationUsername = trunk.OutboundAuthenticationUsername;
            CallerIdInFrom = trunk.CallerIdInFrom;
            DistinctTo = trunk.DistinctTo;
            ExpireSeconds = trunk.OutboundExpireSeconds;
            Extension = trunk.OutboundExtension;
            ExtensionInContact = trunk.ExtensionInContact;
            FromDomain = trunk.FromDomain;
            FromUsername = trunk.FromUser;
            Username = trunk.OutboundUsername;
            Password = trunk.OutboundPassword;
            Proxy = trunk.Proxy;
            Realm = trunk.Realm;
            Register = trunk.Register;
            RegisterTransport = trunk.RegisterTransport;
            RetrySeconds = trunk.RetrySeconds;
            Schema = trunk.OutboundAuthenticationSchema;
            ManualRedirect = trunk.ManualRedirect;
            CallerIdType = trunk.CallerIdType;
            PassCalleeId = trunk.PassCalleeId;
            // Builds a new proxy from the model string. Required and DefaultPort come from the
            // current instance, or false and null if there is none. The new instance replaces the
            // old one, so it is not in the edit state of a BeginEdit made earlier.
            OutboundProxy = IpLocation.Parse(trunk.OutboundProxy, OutboundProxy?.Required ?? false, OutboundProxy?.DefaultPort);
            SendDisplayUpdate = trunk.OutboundSendDisplayUpdate;
        }

        public static ValidationResult ValidateAuthenticationCredentials(OutboundTrunkConfiguration config)
        {
            // Credentials are checked only when registration is on; otherwise every field may be
            // blank.
            if (config.Register)
            {
                // Only the first failing check is reported. Because AuthenticationUsername falls
                // back to Username, this check fails only when both are blank. For example, with
                // Register true, Username "alice", no authentication username and no password, the
                // first two checks pass and the Password error is returned.
                if (string.IsNullOrWhiteSpace(config.AuthenticationUsername))
                    return new ValidationResult(ApplicationStrings.ErrorMustProvideAuthenticationUsername, new string[] { "AuthenticationUsername" });

                // Checked separately because an explicit AuthenticationUsername can satisfy the
                // check above while Username itself is empty.
                if (string.IsNullOrWhiteSpace(config.Username))
                    return new ValidationResult(ApplicationStrings.ErrorMustProvideUsername, new string[] { "Username" });

                if (string.IsNullOrWhiteSpace(config.Password))
                    return new ValidationResult(ApplicationStrings.ErrorMustProvidePassword, new string[] { "Password" });
            }

            // Also returned for every configuration with Register off.
            return ValidationResult.Success;
        }
    }
}
