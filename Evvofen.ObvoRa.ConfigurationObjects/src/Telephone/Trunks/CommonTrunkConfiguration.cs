/*
 * Holds the editable common settings of one telephone trunk as a bindable view model, with a
 * default for each setting and attributes that group, label, size and range-check them on a
 * settings screen. Each property keeps its value in a private field whose initializer is the
 * default, and its setter raises PropertyChanged only when the value changes. ParseModel loads a
 * Trunk record into the object, and ApplyToModel writes the values back onto a Trunk. BeginEdit,
 * CancelEdit and EndEdit share the beforeEdit snapshot, so CancelEdit can roll back only edits
 * made after a BeginEdit.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks
{
    /// <summary>
    /// Serves three roles at once: an object bound to a screen, an editable object with a snapshot
    /// for rollback, and a two-way converter for Trunk records. The GroupDisplay names sort the
    /// settings into Basic, CallID, Codec, Media, Miscellaneous, Registration and SipOptions
    /// groups.
    /// </summary>
    public class CommonTrunkConfiguration : EvvofenViewModelBase, ICommonTrunkConfiguration, IModelParser<Trunk>
    {
        #region IEvvofenViewModelBase Members

        /// <summary>
        /// Returns the same fixed text for every instance, whatever its settings hold.
        /// </summary>
        [Hidden]
        public override string DisplayString { get { return "Common Trunk"; } }

        /// <summary>
        /// This object owns no child view models, so the sequence is always empty.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            // Because of yield break the getter is an iterator, so no collection is built and each
            // enumeration starts and ends at once.
            get { yield break; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The accepted range is 10000 to 120000. The default of 30000 lies inside it, so a freshly
        /// created object passes validation.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Basic")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "TcpKeepAlive")]
        [SmallField]
        [Range(10000, 120000)]
        [Required]
        public int TcpKeepAlive
        {
            get { return tcpKeepAlive; }
            // The setter does not read the Range attribute. A value such as 5000 is still stored
            // and announced, and reporting it is left to whatever validation reads the attributes.
            set
            {
                // Every setter returns early when the value is unchanged. This suppresses
                // redundant PropertyChanged events, both while typing and during bulk copies such
                // as ParseModel and CancelEdit.
                if (tcpKeepAlive == value) return;
                // The field is assigned before the notification, so a handler that reads
                // TcpKeepAlive in response sees the new value.
                tcpKeepAlive = value;
                // The lambda refers to the property itself rather than to a string, so a rename
                // made through the compiler keeps this call in step.
                RaisePropertyChanged(() => TcpKeepAlive);
            }
        }

        private int tcpKeepAlive = 30000;

        /// <summary>
        /// Both CallID flags start as true and are copied by the same name in both directions.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "CallID")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "InboundUseCallIdAsUuid")]
        public bool InboundUseCallIdAsUuid
        {
            get { return inboundUseCallIdAsUuid; }
            set
            {
                if (inboundUseCallIdAsUuid == value) return;
                inboundUseCallIdAsUuid = value;
                RaisePropertyChanged(() => InboundUseCallIdAsUuid);
            }
        }

        private bool inboundUseCallIdAsUuid = true;

        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "CallID")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "OutboundUseCallIdAsUuid")]
        public bool OutboundUseCallIdAsUuid
        {
            get { return outboundUseCallIdAsUuid; }
            set
            {
                if (outboundUseCallIdAsUuid == value) return;
                outboundUseCallIdAsUuid = value;
                RaisePropertyChanged(() => OutboundUseCallIdAsUuid);
            }
        }

        private bool outboundUseCallIdAsUuid = true;

        /// <summary>
        /// No Required or format attribute is present, so a null or empty string is accepted and
        /// passed on to the model as is.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Codec")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "InboundCodecPreferences")]
        public string InboundCodecPreferences
        {
            get { return inboundCodecPreferences; }
            set
            {
                // String == compares by value. Assigning a different instance that holds the same
                // text raises no event.
                if (inboundCodecPreferences == value) return;
                inboundCodecPreferences = value;
                RaisePropertyChanged(() => InboundCodecPreferences);
            }
        }

        /// <summary>
        /// The default lists codecs as a comma-separated string with no spaces. The same literal is
        /// used for the outbound default below.
        /// </summary>
        private string inboundCodecPreferences = "G722,G711U,G711A";

        /// <summary>
        /// The outbound side has a preference list only; it has no negotiation strategy or late
        /// negotiation property.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Codec")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "OutboundCodecPreferences")]
        public string OutboundCodecPreferences
        {
            get { return outboundCodecPreferences; }
            set
            {
                if (outboundCodecPreferences == value) return;
                outboundCodecPreferences = value;
                RaisePropertyChanged(() => OutboundCodecPreferences);
            }
        }

        private string outboundCodecPreferences = "G722,G711U,G711A";

        /// <summary>
        /// Enum values compare directly in the setter, so reselecting the current strategy raises
        /// no event.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Codec")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "InboundCodecNegotiationStrategy")]
        [MediumField]
        public TrunkCodecNegotiationStrategies InboundCodecNegotiationStrategy
        {
            get { return inboundCodecNegotiationStrategy; }
            set
            {
                if (inboundCodecNegotiationStrategy == value) return;
                inboundCodecNegotiationStrategy = value;
                RaisePropertyChanged(() => InboundCodecNegotiationStrategy);
            }
        }

        /// <summary>
        /// Only the inbound side has a negotiation strategy on this object, and its default is
        /// MatchStrategyWithPreferenceOrder.
        /// </summary>
        private TrunkCodecNegotiationStrategies inboundCodecNegotiationStrategy =
            TrunkCodecNegotiationStrategies.MatchStrategyWithPreferenceOrder;

        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Codec")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "InboundLateNegotiation")]
        public bool InboundLateNegotiation
        {
            get { return inboundLateNegotiation; }
            set
            {
                if (inboundLateNegotiation == value) return;
                inboundLateNegotiation = value;
                RaisePropertyChanged(() => InboundLateNegotiation);
            }
        }

        /// <summary>
        /// Starts as true, unlike the registration and session timer flags further down, which
        /// start as false.
        /// </summary>
        private bool inboundLateNegotiation = true;

        /// <summary>
        /// The value has three states: true, false and null. Assigning null over true raises an
        /// event, while null over null does not, because two nulls compare as equal.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Media")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "InboundBypassMedia")]
        public bool? InboundBypassMedia
        {
            get { return inboundBypassMedia; }
            set
            {
                // For a bool? the == check is true when both sides are null or both hold the same
                // value. Any change among the three states counts.
                if (inboundBypassMedia == value) return;
                inboundBypassMedia = value;
                RaisePropertyChanged(() => InboundBypassMedia);
            }
        }

        /// <summary>
        /// This default matches the fallback ParseModel uses when the record holds no value.
        /// </summary>
        private bool? inboundBypassMedia = true;

        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Media")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "InboundProxyMedia")]
        public bool? InboundProxyMedia
        {
            get { return inboundProxyMedia; }
            set
            {
                if (inboundProxyMedia == value) return;
                inboundProxyMedia = value;
                RaisePropertyChanged(() => InboundProxyMedia);
            }
        }

        /// <summary>
        /// The default false is the same value ParseModel substitutes for a missing stored value.
        /// </summary>
        private bool? inboundProxyMedia = false;

        /// <summary>
        /// DisableRtpAutoAdjust, Ignore183NoSdp and EnableSoa all start as true.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Media")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "DisableRtpAutoAdjust")]
        public bool DisableRtpAutoAdjust
        {
            get { return disableRtpAutoAdjust; }
            set
            {
                if (disableRtpAutoAdjust == value) return;
                disableRtpAutoAdjust = value;
                RaisePropertyChanged(() => DisableRtpAutoAdjust);
            }
        }

        private bool disableRtpAutoAdjust = true;

        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Media")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "Ignore183NoSdp")]
        public bool Ignore183NoSdp
        {
            get { return ignore183NoSdp; }
            set
            {
                if (ignore183NoSdp == value) return;
                ignore183NoSdp = value;
                RaisePropertyChanged(() => Ignore183NoSdp);
            }
        }

        private bool ignore183NoSdp = true;

        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Media")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "EnableSoa")]
        public bool EnableSoa
        {
            get { return enableSoa; }
            set
            {
                if (enableSoa == value) return;
                enableSoa = value;
                RaisePropertyChanged(() => EnableSoa);
            }
        }

        private bool enableSoa = true;

        /// <summary>
        /// The only setting in the Miscellaneous group; it starts as true.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Miscellaneous")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "DisableTransfer")]
        public bool DisableTransfer
        {
            get { return disableTransfer; }
            set
            {
                if (disableTransfer == value) return;
                disableTransfer = value;
                RaisePropertyChanged(() => DisableTransfer);
            }
        }

        private bool disableTransfer = true;

        /// <summary>
        /// Both Registration flags start as false, so options pinging is off on a new object even
        /// though its interval defaults to 60.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Registration")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "UnregisterOnOptionsFail")]
        public bool UnregisterOnOptionsFail
        {
            get { return unregisterOnOptionsFail; }
            set
            {
                if (unregisterOnOptionsFail == value) return;
                unregisterOnOptionsFail = value;
                RaisePropertyChanged(() => UnregisterOnOptionsFail);
            }
        }

        private bool unregisterOnOptionsFail = false;

        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Registration")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "OptionsPing")]
        public bool OptionsPing
        {
            get { return optionsPing; }
            set
            {
                if (optionsPing == value) return;
                optionsPing = value;
                RaisePropertyChanged(() => OptionsPing);
            }
        }

        private bool optionsPing = false;

        /// <summary>
        /// Range(0, int.MaxValue) rejects negative values only. Zero passes, and the default is 60.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Registration")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "OptionPingIntervalSeconds")]
        [SmallField]
        [Range(0, int.MaxValue)]
        public int OptionPingIntervalSeconds
        {
            get { return optionPingIntervalSeconds; }
            set
            {
                if (optionPingIntervalSeconds == value) return;
                optionPingIntervalSeconds = value;
                RaisePropertyChanged(() => OptionPingIntervalSeconds);
            }
        }

        private int optionPingIntervalSeconds = 60;

        /// <summary>
        /// Uses the same lower bound of 0 as the ping interval, with a default of 30.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Registration")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "RegistrationThreadFrequencySeconds")]
        [SmallField]
        [Range(0, int.MaxValue)]
        public int RegistrationThreadFrequencySeconds
        {
            get { return registrationThreadFrequencySeconds; }
            set
            {
                if (registrationThreadFrequencySeconds == value) return;
                registrationThreadFrequencySeconds = value;
                RaisePropertyChanged(() => RegistrationThreadFrequencySeconds);
            }
        }

        private int registrationThreadFrequencySeconds = 30;

        /// <summary>
        /// The field is an int, but the upper bound is ushort.MaxValue, 65535. So 65535 passes
        /// validation and 70000 fails, though the setter stores either.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "Registration")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "NonceTtlSeconds")]
        [SmallField]
        [Range(0, ushort.MaxValue)]
        public int NonceTtlSeconds
        {
            get { return nonceTtlSeconds; }
            set
            {
                if (nonceTtlSeconds == value) return;
                nonceTtlSeconds = value;
                RaisePropertyChanged(() => NonceTtlSeconds);
            }
        }

        private int nonceTtlSeconds = 60;

        /// <summary>
        /// Starts as false. It maps to the model's EnableSipSessionTimers.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "SipOptions")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "EnableSessionTimers")]
        public bool EnableSessionTimers
        {
            get { return enableSessionTimers; }
            set
            {
                if (enableSessionTimers == value) return;
                enableSessionTimers = value;
                RaisePropertyChanged(() => EnableSessionTimers);
            }
        }

        private bool enableSessionTimers = false;

        /// <summary>
        /// This field carries no Range attribute, so any int value passes validation here. The
        /// default is 1800.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "SipOptions")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "SessionTimeoutSeconds")]
        [SmallField]
        public int SessionTimeoutSeconds
        {
            get { return sessionTimeoutSeconds; }
            set
            {
                if (sessionTimeoutSeconds == value) return;
                sessionTimeoutSeconds = value;
                RaisePropertyChanged(() => SessionTimeoutSeconds);
            }
        }

        private int sessionTimeoutSeconds = 1800;

        /// <summary>
        /// Starts as true.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "SipOptions")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "Enable100Rel")]
        public bool Enable100Rel
        {
            get { return enable100Rel; }
            set
            {
                if (enable100Rel == value) return;
                enable100Rel = value;
                RaisePropertyChanged(() => Enable100Rel);
            }
        }

        private bool enable100Rel = true;

        /// <summary>
        /// The lower bound is 90 and the default is 120, so a new object passes. No attribute ties
        /// this value to SessionTimeoutSeconds; the defaults 120 and 1800 simply happen to be in
        /// order.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "SipOptions")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "MinimumSessionExpiresSeconds")]
        [SmallField]
        [Range(90, int.MaxValue)]
        public int MinimumSessionExpiresSeconds
        {
            get { return minimumSessionExpiresSeconds; }
            set
            {
                if (minimumSessionExpiresSeconds == value) return;
                minimumSessionExpiresSeconds = value;
                RaisePropertyChanged(() => MinimumSessionExpiresSeconds);
            }
        }

        private int minimumSessionExpiresSeconds = 120;

        /// <summary>
        /// Belongs to the SipOptions group and is copied by the same name in both directions.
        /// </summary>
        [GroupDisplay(ResourceType = typeof (ApplicationStrings), Name = "SipOptions")]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "Respond503OnBusy")]
        public bool Respond503OnBusy
        {
            get { return respond503OnBusy; }
            set
            {
                if (respond503OnBusy == value) return;
                respond503OnBusy = value;
                RaisePropertyChanged(() => Respond503OnBusy);
            }
        }

        /// <summary>
        /// No initializer is given, so this starts as false.
        /// </summary>
        private bool respond503OnBusy;

        #endregion

        #region IEditableObject

        /// <summary>
        /// Takes a snapshot only when none exists, so a nested BeginEdit keeps the values from the
        /// first call and CancelEdit rolls back to them. MemberwiseClone makes a shallow copy;
        /// every field here is a value type, a nullable or an immutable string, so later edits do
        /// not reach the snapshot.
        /// </summary>
        public override void BeginEdit()
        {
            if (beforeEdit == null)
            {
                // The clone also copies beforeEdit, which is null at this point, so the snapshot
                // never holds a chain of older snapshots. The as cast cannot yield null here,
                // because the clone has the same runtime type as this instance.
                beforeEdit = MemberwiseClone() as CommonTrunkConfiguration;
            }
            // The base BeginEdit runs on every call, including nested ones that keep the existing
            // snapshot.
            base.BeginEdit();
        }

        /// <summary>
        /// Restores the snapshot through the public setters, so PropertyChanged fires only for
        /// properties whose values actually differ. If BeginEdit was never called, nothing is
        /// restored and only the base class cancel runs.
        /// </summary>
        public override void CancelEdit()
        {
            if (beforeEdit != null)
            {
                // Values are restored one setter at a time. Listeners can see a mix of restored
                // and still-edited values until the last assignment runs.
                TcpKeepAlive = beforeEdit.TcpKeepAlive;
                InboundUseCallIdAsUuid = beforeEdit.InboundUseCallIdAsUuid;
                OutboundUseCallIdAsUuid = beforeEdit.OutboundUseCallIdAsUuid;
                InboundLateNegotiation = beforeEdit.InboundLateNegotiation;
                OutboundCodecPreferences = beforeEdit.OutboundCodecPreferences;
                InboundCodecPreferences = beforeEdit.InboundCodecPreferences;
                InboundCodecNegotiationStrategy = beforeEdit.InboundCodecNegotiationStrategy;
                InboundLateNegotiation = beforeEdit.InboundLateNegotiation;
                DisableRtpAutoAdjust = beforeEdit.DisableRtpAutoAdjust;
                EnableSoa = beforeEdit.EnableSoa;
                Ignore183NoSdp = beforeEdit.Ignore183NoSdp;
                InboundBypassMedia = beforeEdit.InboundBypassMedia;
                InboundProxyMedia = beforeEdit.InboundProxyMedia;
                DisableTransfer = beforeEdit.DisableTransfer;
                UnregisterOnOptionsFail = beforeEdit.UnregisterOnOptionsFail;
                OptionsPing = beforeEdit.OptionsPing;
                OptionPingIntervalSeconds = beforeEdit.OptionPingIntervalSeconds;
                RegistrationThreadFrequencySeconds = beforeEdit.RegistrationThreadFrequencySeconds;
                NonceTtlSeconds = beforeEdit.NonceTtlSeconds;
                EnableSessionTimers = beforeEdit.EnableSessionTimers;
                SessionTimeoutSeconds = beforeEdit.SessionTimeoutSeconds;
                Enable100Rel = beforeEdit.Enable100Rel;
                MinimumSessionExpiresSeconds = beforeEdit.MinimumSessionExpiresSeconds;
                Respond503OnBusy = beforeEdit.Respond503OnBusy;
            }
            // Clears the snapshot on every path, so the next BeginEdit captures fresh values.
            beforeEdit = null;
            // The base cancel runs only after the values are restored and the snapshot is cleared.
            base.CancelEdit();
        }
        /// <summary>
        /// Keeps the edited values and throws away the snapshot. Calling CancelEdit after this has
        /// nothing to restore.
        /// </summary>
        public override void EndEdit()
        {
            // If ApplyToModel has not been called, the edited values stay only on this object;
            // EndEdit itself writes nothing to a Trunk.
            beforeEdit = null;
            base.EndEdit();
        }

        /// <summary>
        /// Null means no edit is in progress. Otherwise it holds the copy taken by the first
        /// BeginEdit. BeginEdit sets it, and CancelEdit and EndEdit clear it.
        /// </summary>
        private CommonTrunkConfiguration beforeEdit;

        #endregion

        #region Parsing

        /// <summary>
        /// Writes every edited value onto the record. Several names differ between the two sides:
        /// OptionPingIntervalSeconds maps to OptionsPingIntervalSeconds,
        /// RegistrationThreadFrequencySeconds maps to RegistrationThreadFrequency, and the session
        /// timer fields map to their Sip-prefixed names. Keep these pairings in step with
        /// ParseModel. The nullable media flags are passed through unchanged, so a null set on the
        /// screen reaches the record as null.
        /// </summary>
        public void ApplyToModel(Trunk trunk)
        {
            // Values are written as they stand, including any that fall outside the Range
            // attributes, because nothing here checks validation first. A null trunk throws at
            // this first assignment.
            trunk.TcpKeepAlive = TcpKeepAlive;
            trunk.InboundUseCallIdAsUuid = InboundUseCallIdAsUuid;
            trunk.OutboundUseCallIdAsUuid = OutboundUseCallIdAsUuid;
            trunk.InboundCodecPreferences = InboundCodecPreferences;
            trunk.OutboundCodecPreferences = OutboundCodecPreferences;
            // Only the inbound strategy is copied; nothing is written for an outbound one.
            trunk.InboundCodecNegotiationStrategy = InboundCodecNegotiationStrategy;
            trunk.InboundLateNegotiation = InboundLateNegotiation;
            // Unlike ParseModel, this direction applies no fallback for null.
            trunk.InboundBypassMedia = InboundBypassMedia;
            trunk.InboundProxyMedia = InboundProxyMedia;
            trunk.DisableRtpAutoAdjust = DisableRtpAutoAdjust;
            trunk.Ignore183NoSdp = Ignore183NoSdp;
            trunk.EnableSoa = EnableSoa;
            trunk.DisableTransfer = DisableTransfer;
            trunk.UnregisterOnOptionsFail = UnregisterOnOptionsFail;
            trunk.OptionsPing = OptionsPing;
            trunk.OptionsPingIntervalSeconds = OptionPingIntervalSeconds;
            trunk.RegistrationThreadFrequency = RegistrationThreadFrequencySeconds;
            trunk.NonceTtlSeconds = NonceTtlSeconds;
            trunk.EnableSipSessionTimers = EnableSessionTimers;
            trunk.SessionTimeoutSeconds = SessionTimeoutSeconds;
            trunk.Enable100Rel = Enable100Rel;
            trunk.MinimumSipSessionExpiresSeconds = MinimumSessionExpiresSeconds;
            trunk.Respond503OnBusy = Respond503OnBusy;
        }

        /// <summary>
        /// Copies the stored record into this object through the setters, so only fields that
        /// change raise PropertyChanged. A null trunk throws a NullReferenceException on the first
        /// line.
        /// </summary>
        public void ParseModel(Trunk trunk)
        {
            // ParseModel leaves beforeEdit untouched. If it runs during an edit, a later
            // CancelEdit restores the values taken at BeginEdit over the values just loaded.
            TcpKeepAlive = trunk.TcpKeepAlive;
            InboundUseCallIdAsUuid = trunk.InboundUseCallIdAsUuid;
            OutboundUseCallIdAsUuid = trunk.OutboundUseCallIdAsUuid;
            // Codec strings are copied as stored, so a null in the record becomes a null
            // preference list here.
            InboundCodecPreferences = trunk.InboundCodecPreferences;
            OutboundCodecPreferences = trunk.OutboundCodecPreferences;
            InboundCodecNegotiationStrategy = trunk.InboundCodecNegotiationStrategy;
            InboundLateNegotiation = trunk.InboundLateNegotiation;
            // A missing stored value becomes the same value as the field default: true here, false
            // for proxy media below. This keeps the screen from showing an unset state after a
            // load, even though the properties themselves accept null.
            InboundBypassMedia = trunk.InboundBypassMedia ?? true;
            // Example: a record with InboundProxyMedia null loads as false, and ApplyToModel then
            // writes false back. A null therefore does not survive a load and save cycle.
            InboundProxyMedia = trunk.InboundProxyMedia ?? false;
            DisableRtpAutoAdjust = trunk.DisableRtpAutoAdjust;
            Ignore183NoSdp = trunk.Ignore183NoSdp;
            EnableSoa = trunk.EnableSoa;
            DisableTransfer = trunk.DisableTransfer;
            UnregisterOnOptionsFail = trunk.UnregisterOnOptionsFail;
            OptionsPing = trunk.OptionsPing;
            // The model names are read here in the reverse of the pairings in ApplyToModel.
            OptionPingIntervalSeconds = trunk.OptionsPingIntervalSeconds;
            RegistrationThreadFrequencySeconds = trunk.RegistrationThreadFrequency;
            NonceTtlSeconds = trunk.NonceTtlSeconds;
            EnableSessionTimers = trunk.EnableSipSessionTimers;
            SessionTimeoutSeconds = trunk.SessionTimeoutSeconds;
            Enable100Rel = trunk.Enable100Rel;
            MinimumSessionExpiresSeconds = trunk.MinimumSipSessionExpiresSeconds;
            // The last assignment. No PropertyChanged event is raised for the load as a whole;
            // events come only from the setters whose values changed.
            Respond503OnBusy = trunk.Respond503OnBusy;
        }

        #endregion
    }
}
