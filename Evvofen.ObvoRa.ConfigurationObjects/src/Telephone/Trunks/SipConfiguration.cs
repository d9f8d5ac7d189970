/*
 * Backs a SIP trunk settings form: it holds the PBX, backup PBX, STUN and outbound proxy locations
 * plus DTMF, transport, registration timeout and user domain, and copies them to and from a Trunk
 * model through ParseModel, ApplyToModel and GenerateModel. The SIP extensions are not stored
 * here; they live on the first DeviceTypes.Vacs1 device of the parent system's local system, which
 * Extensions reads and which three filtered views split into local, direct and prompting lists.
 * The configuration mode drives both the visibility flags and getters that overwrite or mask
 * stored values, so reading some properties in DevicesViaKsu mode changes them. BeginEdit,
 * CancelEdit and EndEdit snapshot and restore this state, including cloned extensions. Two static
 * validators check an optional shared extension limit and the proxy rules of
 * ExtensionViaExternalPbx mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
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
    /// Both validators are static methods that receive the whole object, so they can check rules
    /// that span several properties, such as the extension count or the proxy against local
    /// addresses.
    /// </summary>
    [CustomValidation(typeof (SipConfiguration), "ValidateExtensionLimit")]
    [CustomValidation(typeof (SipConfiguration), "ValidateExternalProxy")]
    public class SipConfiguration : EvvofenViewModelBase, ISipConfiguration, IModelParser<Trunk>
    {
        /// <summary>
        /// Standard SIP port; it seeds the PBX, backup and outbound proxy locations and fills in
        /// PbxPort in ApplyToModel when the proxy has no port.
        /// </summary>
        private const int DefaultPbxPort = 5060;
        /// <summary>
        /// Standard STUN port, used only for the STUN server location.
        /// </summary>
        private const int DefaultStunPort = 3478;
        private IpLocation _backupPbx;
        /// <summary>
        /// Snapshot taken by the first BeginEdit and cleared by CancelEdit or EndEdit; while it is
        /// non-null, later BeginEdit calls keep the first snapshot.
        /// </summary>
        private SipConfiguration _beforeEdit;
        /// <summary>
        /// Clones of the extensions taken with the snapshot; CancelEdit puts these clones back into
        /// the device's list.
        /// </summary>
        private List<ISIPExtension> _beoExtensions;
        private DtmfTypes _dtmfType = DtmfTypes.RFC2833;
        private ISIPExtension _currentlySelectedDirectSipExtension;
        private ISIPExtension _currentlySelectedLocalSipExtension;
        private ISIPExtension _currentlySelectedPromptingSipExtension;
        private CollectionViewSource _directSipExtensions;
        /// <summary>
        /// Set once Extensions has hooked CollectionChanged on the owner's list, so repeated getter
        /// calls do not add the handler again.
        /// </summary>
        private bool _initialized;
        private CollectionViewSource _localSipExtensions;
        private IpLocation _outboundProxy;
        private IpLocation _pbx;
        /// <summary>
        /// Default used until ParseModel finds a value; it lies inside the [Range(60, 3600)] check
        /// on the property.
        /// </summary>
        private int _registrationTimeoutSeconds = 240;
        private CollectionViewSource _promptingSipExtensions;
        private IpLocation _stunServer;
        private ITrunkConfiguration _trunkConfiguration;
        private SipConfigurationModes _sipConfigurationMode = SipConfigurationModes.ExtensionViaExternalPbx;
        private SipTransportTypes _sipTransportType = SipTransportTypes.UDP;
        private string _userDomain;

        public SipConfiguration(IVacs parentSystem)
        {
            _backupPbx = new IpLocation(false, new int?(DefaultPbxPort));
            // Any change on the backup location makes every extension re-announce IsBackup; the
            // handler is attached only to this constructor-created instance.
            _backupPbx.PropertyChanged += BackupPbxIpAddress_PropertyChanged;

            _pbx = new IpLocation(true, new int?(DefaultPbxPort));

            _stunServer = new IpLocation(false, new int?(DefaultStunPort));

            _outboundProxy = new IpLocation(false, new int?(DefaultPbxPort));
            // ParentSystem must be set before the commands exist, because their execute and
            // can-execute delegates reach the device through it.
            ParentSystem = parentSystem;
            TrunkConfiguration = new TrunkConfiguration(parentSystem);
            // Adding direct and prompting extensions is gated by CanAddExtensions, which depends
            // on the shared ExtensionLimit.
            AddDirectSipExtensionCommand = new RelayCommand(addDirectSipExtension_Execute, CanAddExtensions);
            RemoveDirectSipExtensionCommand = new RelayCommand(removeDirectSipExtension_Execute,
                removeDirectSipExtension_CanExecute);
            AddPromptingSipExtensionCommand = new RelayCommand(addPromptingSipExtension_Execute, CanAddExtensions);
            RemovePromptingSipExtensionCommand = new RelayCommand(removePromptingSipExtension_Execute,
                removePromptingSipExtension_CanExecute);

            // The local add command has no can-execute delegate, so the limit never disables it;
            // local extensions are also left out of the count.
            AddLocalSipExtensionCommand = new RelayCommand(addLocalSipExtension_Execute);
            RemoveLocalSipExtensionCommand = new RelayCommand(removeLocalSipExtension_Execute,
                removeLocalSipExtension_CanExecute);
        }

        /// <summary>
        /// Static, so one limit applies to every instance; null means no limit, and both
        /// CanAddExtensions and ValidateExtensionLimit return early in that case.
        /// </summary>
        public static int? ExtensionLimit { get; set; }

        /// <summary>
        /// Joins the discovered addresses with the local system's own IP and drops duplicates; the
        /// result is null when the parent, local system or discovered list is null.
        /// </summary>
        [Hidden]
        public IEnumerable<string> DiscoveredIpAddresses
            =>
            ParentSystem?.LocalSystem?.DiscoveredIpAddresses?.Concat(new[] {ParentSystem?.LocalSystem?.IP}).Distinct();

        [Hidden]
        public bool CanHaveAuthorizationId
            => ParentSystem.SipConfiguration.SipConfigurationMode == SipConfigurationModes.ExtensionViaExternalPbx;

        [Hidden]
        public override string DisplayString => "Sip Configuration";

        [Hidden]
        public ITrunkConfiguration TrunkConfiguration
        {
            get { return _trunkConfiguration; }
            set
            {
                if (_trunkConfiguration == value) return;
                _trunkConfiguration = value;
                RaisePropertyChanged(() => TrunkConfiguration);
            }
        }

        /// <summary>
        /// Selects how SIP is set up; the mode decides which groups of fields are visible and which
        /// stored values the getters below override.
        /// </summary>
        [Display(ResourceType = typeof (ApplicationStrings), Name = "SipConfigurationMode")]
        [MediumField]
        public SipConfigurationModes SipConfigurationMode
        {
            get { return _sipConfigurationMode; }
            set
            {
                if (_sipConfigurationMode == value) return;
                _sipConfigurationMode = value;
                // The Can* flags are computed from the mode and have no setters, so each has to be
                // raised here for the visibility bindings to update.
                RaisePropertyChanged(() => SipConfigurationMode);
                RaisePropertyChanged(() => CanConfigureTrunking);
                RaisePropertyChanged(() => CanConfigureExtensions);
                RaisePropertyChanged(() => CanConfigureLocalExtensions);
                RaisePropertyChanged(() => CanHaveAuthorizationId);
                RaisePropertyChanged(() => CanConfigureSip);
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "PbxProxy")]
        [MediumField]
        [VisibilityControlled("CanConfigureExtensions")]
        [DataType(DataType.Url)]
        public IpLocation Proxy
        {
            // This getter writes into the stored location: in DevicesViaKsu the port is forced to
            // 5060, and in DevicesViaKsu or DevicesViaPbx the host becomes the local SIP address,
            // or the loopback address when that is null. ApplyToModel therefore sends these values
            // in those modes.
            get
            {
                if (_sipConfigurationMode == SipConfigurationModes.DevicesViaKsu)
                    _pbx.Port = 5060;
                if (_sipConfigurationMode == SipConfigurationModes.DevicesViaKsu ||
                    _sipConfigurationMode == SipConfigurationModes.DevicesViaPbx)
                    _pbx.HostName = LocalSipIpAddress ?? "127.0.0.1";

                return _pbx;
            }
            set
            {
                if (value == _pbx) return;
                _pbx = value;
                RaisePropertyChanged(() => Proxy);
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "BackupPbxProxy")]
        [MediumField]
        [VisibilityControlled("CanConfigureExtensions")]
        [ValidateObject]
        public IpLocation BackupProxy
        {
            // In DevicesViaKsu the backup location is recreated when it is null and then cleared
            // to no host and port 0, so ApplyToModel writes an empty backup in that mode.
            get
            {
                if (SipConfigurationMode == SipConfigurationModes.DevicesViaKsu)
                {
                    if (_backupPbx == null) _backupPbx = new IpLocation(false, new int?(DefaultPbxPort));
                    _backupPbx.HostName = null;
                    _backupPbx.Port = 0;
                }
                return _backupPbx;
            }
            set
            {
                if (value == _backupPbx) return;
                _backupPbx = value;
                RaisePropertyChanged(() => BackupProxy);
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "RegistrationTimeoutSeconds")]
        [SmallField]
        [VisibilityControlled("CanConfigureExtensions")]
        [Range(60, 3600)]
        public int RegistrationTimeoutSeconds
        {
            get { return _registrationTimeoutSeconds; }
            set
            {
                if (value == _registrationTimeoutSeconds) return;
                _registrationTimeoutSeconds = value;
                RaisePropertyChanged(() => RegistrationTimeoutSeconds);
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "StunServer", Description = "ttStunServer")]
        [MediumField]
        [VisibilityControlled("CanConfigureExtensions")]
        [ValidateObject]
        public IpLocation StunServer
        {
            // In DevicesViaKsu the STUN host is cleared on every read, while its port is left as
            // it was.
            get
            {
                if (SipConfigurationMode == SipConfigurationModes.DevicesViaKsu)
                {
                    if (_stunServer == null) _stunServer = new IpLocation(false, new int?(DefaultStunPort));
                    _stunServer.HostName = null;
                }
                return _stunServer;
            }
            set
            {
                if (_stunServer == value) return;
                _stunServer = value;
                RaisePropertyChanged(() => StunServer);
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "OutboundProxy", Description = "ttOutboundProxy")]
        [MediumField]
        [VisibilityControlled("CanConfigureExtensions")]
        [ValidateObject]
        public IpLocation OutboundProxy
        {
            // In DevicesViaKsu the outbound proxy is reset to no host and the default SIP port on
            // every read.
            get
            {
                if (SipConfigurationMode == SipConfigurationModes.DevicesViaKsu)
                {
                    if (_outboundProxy == null) _outboundProxy = new IpLocation(false, new int?(DefaultPbxPort));
                    _outboundProxy.HostName = null;
                    _outboundProxy.Port = DefaultPbxPort;
                }
                return _outboundProxy;
            }
            set
            {
                if (_outboundProxy == value) return;
                _outboundProxy = value;
                RaisePropertyChanged(() => OutboundProxy);
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "UserDomain", Description = "ttUserDomain")]
        [MediumField]
        [VisibilityControlled("CanConfigureExtensions")]
        [RegularExpression("^[^@]*$", ErrorMessage = "The '@' symbol is prohibited")]
        public string UserDomain
        {
            // Outside ExtensionViaExternalPbx this returns null without touching the field; in
            // that mode a null field is turned into an empty string once, which the regex accepts
            // because it only forbids '@'.
            get { return CanConfigureExtensions ? _userDomain ?? (_userDomain = string.Empty) : null; }
            set
            {
                if (_userDomain == value) return;
                _userDomain = value;
                RaisePropertyChanged(() => UserDomain);
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "LocalSipIp")]
        [MediumField]
        [Resettable]
        [ItemLookupField("DiscoveredIpAddresses", null, UseValueBinding = true)]
        [Required]
        public string LocalSipIpAddress
        {
            // The value lives on the first Vacs1 device, not in this class. If that device's
            // address is among neither the discovered addresses nor the local IP, it is replaced
            // with the local IP during this read. A null address is looked up as "FAKE" so that
            // Contains gets a string.
            get
            {
                var sipOwner =
                    ParentSystem?.LocalSystem?.DeviceList?.FirstOrDefault(d => d.Type == DeviceTypes.Vacs1) as
                        ISipExtensionOwner;
                // The correction only runs when addresses were discovered and such a device
                // exists; otherwise the stored address is returned unchanged.
                if (DiscoveredIpAddresses?.Any() == true && sipOwner != null)
                {
                    if (!DiscoveredIpAddresses.Contains(sipOwner.LocalSipIpAddress ?? "FAKE") &&
                        ParentSystem?.LocalSystem?.IP != sipOwner.LocalSipIpAddress)
                        sipOwner.LocalSipIpAddress = ParentSystem?.LocalSystem?.IP;
                }
                // Null when no device of that type implements ISipExtensionOwner.
                return sipOwner?.LocalSipIpAddress;
            }
            set
            {
                // Without a matching device the value is dropped, yet PropertyChanged is still
                // raised.
                var sipOwner =
                    ParentSystem?.LocalSystem?.DeviceList?.FirstOrDefault(d => d.Type == DeviceTypes.Vacs1) as
                        ISipExtensionOwner;
                if (sipOwner != null)
                {
                    sipOwner.LocalSipIpAddress = value;
                }
                RaisePropertyChanged(() => LocalSipIpAddress);
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "DtmfType")]
        [MediumField]
        [VisibilityControlled("CanConfigureExtensions")]
        public DtmfTypes DtmfType
        {
            get
            {
                // DevicesViaKsu always reports RFC2833; the stored choice is kept and comes back
                // when the mode changes.
                return SipConfigurationMode == SipConfigurationModes.DevicesViaKsu
                    ? DtmfTypes.RFC2833
                    : _dtmfType;
            }
            set
            {
                if (_dtmfType == value) return;
                _dtmfType = value;
                RaisePropertyChanged(() => DtmfType);
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "SipTransportType")]
        [MediumField]
        [VisibilityControlled("CanConfigureExtensions")]
        public SipTransportTypes SipTransportType
        {
            get
            {
                // DevicesViaKsu always reports UDP; the stored field is left alone for the other
                // modes.
                return SipConfigurationMode == SipConfigurationModes.DevicesViaKsu
                    ? SipTransportTypes.UDP
                    : _sipTransportType;
            }
            set
            {
                if (_sipTransportType == value) return;
                _sipTransportType = value;
                RaisePropertyChanged(() => SipTransportType);
            }
        }

        /// <summary>
        /// The first device of type Vacs1 in the local system; every extension command and the
        /// Extensions property work through it.
        /// </summary>
        [Hidden]
        public IDevice LocalTelDevice
            => ((IDeviceOwner) ParentSystem.LocalSystem)?.DeviceList.FirstOrDefault(d => d.Type == DeviceTypes.Vacs1);

        [Hidden]
        [AllValid]
        public IList<ISIPExtension> Extensions
        {
            // The list returned is the device's own list, so changes made through this property or
            // the views edit the device directly. Null when the device is missing or does not
            // implement ISipExtensionOwner.
            get
            {
                if (LocalTelDevice is ISipExtensionOwner)
                {
                    var owner = LocalTelDevice as ISipExtensionOwner;
                    // The subscription lets the add commands re-check the extension limit after
                    // every change to the list.
                    if (!_initialized)
                    {
                        if (owner.SIPExtensions as ObservableCollection<ISIPExtension> != null)
                        {
                            _initialized = true;
                            ((ObservableCollection<ISIPExtension>)owner.SIPExtensions).CollectionChanged +=
                                Extensions_CollectionChanged;
                        }
                    }
                    return owner.SIPExtensions;
                }
                return null;
            }
            // The handler is moved from the old list to the new one, and all three views are
            // pointed at the new list so their filters run on it.
            set
            {
                if (LocalTelDevice as ISipExtensionOwner != null)
                {
                    var owner = LocalTelDevice as ISipExtensionOwner;
                    if (owner.SIPExtensions as ObservableCollection<ISIPExtension> != null)
                    {
                        ((ObservableCollection<ISIPExtension>)owner.SIPExtensions).CollectionChanged -=
                            Extensions_CollectionChanged;
                    }
                    owner.SIPExtensions = value;
                    if (owner.SIPExtensions as ObservableCollection<ISIPExtension> != null)
                    {
                        ((ObservableCollection<ISIPExtension>)owner.SIPExtensions).CollectionChanged +=
                            Extensions_CollectionChanged;
                    }
                    DirectSipExtensions.Source = value;
                    LocalSipExtensions.Source = value;
                    PromptingSipExtensions.Source = value;
                }
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "PromptingExtensions")]
        [StandaloneField]
        public CollectionViewSource PromptingSipExtensions
        {
            get
            {
                // Created lazily over the current Extensions; it shows non-local extensions that
                // have no action.
                if (_promptingSipExtensions == null)
                {
                    _promptingSipExtensions = new CollectionViewSource {Source = Extensions};
                    _promptingSipExtensions.Filter += promptingSipExtensions_Filter;
                }
                return _promptingSipExtensions;
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "DirectExtensions")]
        [StandaloneField]
        public CollectionViewSource DirectSipExtensions
        {
            get
            {
                // Shows non-local extensions that have an action; together with the prompting and
                // local views, every extension appears in exactly one of the three.
                if (_directSipExtensions == null)
                {
                    _directSipExtensions = new CollectionViewSource {Source = Extensions};
                    _directSipExtensions.Filter += directSipExtensions_Filter;
                }
                return _directSipExtensions;
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "LocalExtensions")]
        [StandaloneField]
        [VisibilityControlled("CanConfigureLocalExtensions")]
        public CollectionViewSource LocalSipExtensions
        {
            get
            {
                if (_localSipExtensions == null)
                {
                    _localSipExtensions = new CollectionViewSource {Source = Extensions};
                    _localSipExtensions.Filter += localSipExtensions_Filter;
                }
                return _localSipExtensions;
            }
        }

        /// <summary>
        /// True in ExtensionViaExternalPbx or DevicesViaKsu mode; in DevicesViaPbx both flags are
        /// false.
        /// </summary>
        [Hidden]
        public bool CanConfigureSip => CanConfigureExtensions || CanConfigureTrunking;

        [Hidden]
        public bool CanConfigureExtensions
            => SipConfigurationMode == SipConfigurationModes.ExtensionViaExternalPbx;

        [Hidden]
        public bool CanConfigureTrunking => SipConfigurationMode == SipConfigurationModes.DevicesViaKsu;

        /// <summary>
        /// The inverse of CanConfigureExtensions, so the local extension list is hidden exactly
        /// when the external PBX fields are shown.
        /// </summary>
        [Hidden]
        public bool CanConfigureLocalExtensions => SipConfigurationMode != SipConfigurationModes.ExtensionViaExternalPbx;

        [Hidden]
        public IVacs ParentSystem { get; }

        [Hidden]
        public ICommand AddPromptingSipExtensionCommand { get; set; }

        [Hidden]
        public ICommand RemovePromptingSipExtensionCommand { get; set; }

        [Hidden]
        public ICommand AddDirectSipExtensionCommand { get; set; }

        [Hidden]
        public ICommand RemoveDirectSipExtensionCommand { get; set; }

        [Hidden]
        public ICommand AddLocalSipExtensionCommand { get; set; }

        [Hidden]
        public ICommand RemoveLocalSipExtensionCommand { get; set; }

        [Hidden]
        [RelatedProperty("Extensions")]
        public ISIPExtension CurrentlySelectedPromptingSipExtension
        {
            get { return _currentlySelectedPromptingSipExtension; }
            set
            {
                if (_currentlySelectedPromptingSipExtension == value) return;
                _currentlySelectedPromptingSipExtension = value;
                RaisePropertyChanged(() => CurrentlySelectedPromptingSipExtension);
                // Selection is the remove command's only condition, so each change refreshes its
                // enabled state.
                var relayCommand = RemovePromptingSipExtensionCommand as RelayCommand;
                relayCommand?.RaiseCanExecuteChanged();
            }
        }

        [Hidden]
        [RelatedProperty("Extensions")]
        public ISIPExtension CurrentlySelectedLocalSipExtension
        {
            get { return _currentlySelectedLocalSipExtension; }
            set
            {
                if (_currentlySelectedLocalSipExtension == value) return;
                _currentlySelectedLocalSipExtension = value;
                RaisePropertyChanged(() => CurrentlySelectedLocalSipExtension);
                var relayCommand = RemoveLocalSipExtensionCommand as RelayCommand;
                relayCommand?.RaiseCanExecuteChanged();
            }
        }

        [Hidden]
        [RelatedProperty("Extensions")]
        public ISIPExtension CurrentlySelectedDirectSipExtension
        {
            get { return _currentlySelectedDirectSipExtension; }
            set
            {
                if (_currentlySelectedDirectSipExtension == value) return;
                _currentlySelectedDirectSipExtension = value;
                RaisePropertyChanged(() => CurrentlySelectedDirectSipExtension);
                var relayCommand = RemoveDirectSipExtensionCommand as RelayCommand;
                relayCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Yields each extension from the device's list, or nothing when there is no list.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                if (Extensions != null)
                {
                    foreach (var extension in Extensions)
                    {
                        yield return extension;
                    }
                }
            }
        }

        public override void BeginEdit()
        {
            // Only the first call takes a snapshot, so values from before nested BeginEdit calls
            // are kept until CancelEdit or EndEdit.
            if (_beforeEdit == null)
            {
                // MemberwiseClone copies references, so the four locations would still be the live
                // objects; they are replaced with clones on the snapshot so that later edits do
                // not leak into it.
                _beforeEdit = MemberwiseClone() as SipConfiguration;
                if (_beforeEdit != null)
                {
                    _beforeEdit.BackupProxy = _backupPbx.Clone();
                    _beforeEdit.Proxy = _pbx.Clone();
                    _beforeEdit.StunServer = _stunServer.Clone();
                    _beforeEdit.OutboundProxy = _outboundProxy.Clone();
                }
                // The extensions are cloned as well, because the list and its items belong to the
                // device and are edited in place. With no list the snapshot stays empty.
                _beoExtensions = new List<ISIPExtension>();
                if (Extensions != null) _beoExtensions.AddRange(Extensions.Select(x => x.Clone()));
            }
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (_beforeEdit != null)
            {
                // The mode is restored first, so its dependent flags are raised before the
                // remaining values.
                SipConfigurationMode = _beforeEdit.SipConfigurationMode;
                // Values are copied into the existing IpLocation instances instead of replacing
                // them, so bindings and the backup proxy's PropertyChanged subscription stay
                // attached. Reading _beforeEdit.Proxy runs its mode-dependent getter on the snapshot.
                _pbx.HostName = _beforeEdit.Proxy?.HostName;
                _pbx.Port = _beforeEdit.Proxy?.Port;
                _backupPbx.HostName = _beforeEdit.BackupProxy?.HostName;
                _backupPbx.Port = _beforeEdit.BackupProxy?.Port;
                _stunServer.HostName = _beforeEdit.StunServer?.HostName;
                _stunServer.Port = _beforeEdit.StunServer?.Port;
                _outboundProxy.HostName = _beforeEdit.OutboundProxy?.HostName;
                _outboundProxy.Port = _beforeEdit.OutboundProxy?.Port;
                // Read through the snapshot's getter, so a snapshot in DevicesViaKsu mode restores
                // RFC2833 rather than its stored field.
                DtmfType = _beforeEdit.DtmfType;
                // The raw field is read here, so the stored transport survives even if the
                // snapshot's mode masks it as UDP.
                SipTransportType = _beforeEdit._sipTransportType;
                RegistrationTimeoutSeconds = _beforeEdit.RegistrationTimeoutSeconds;
                if (Extensions != null)
                {
                    // The same list instance is kept and refilled with the cloned extensions, so
                    // the views and CollectionChanged subscribers stay attached; each Clear and
                    // Add raises CollectionChanged and re-checks the add commands.
                    Extensions.Clear();
                    foreach (var extension in _beoExtensions)
                    {
                        Extensions.Add(extension);
                    }
                }
                // The snapshot's getter returns null outside ExtensionViaExternalPbx, so in those
                // modes the domain is restored as null.
                UserDomain = _beforeEdit.UserDomain;
                // The proxy fields were changed in place rather than through their setters, which
                // would have raised these notifications.
                RaisePropertyChanged(() => Proxy);
                RaisePropertyChanged(() => BackupProxy);
            }
            // Cleared even when no snapshot existed, so the next BeginEdit always takes a fresh
            // one.
            _beforeEdit = null;
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            // Accepts the edits by dropping the snapshot; nothing is restored.
            _beforeEdit = null;
            base.EndEdit();
        }

        /// <summary>
        /// The mode is set first. Host and port values are written into the existing location
        /// objects, so no Proxy or BackupProxy change is raised from here, and the backup change
        /// handler fires for each write.
        /// </summary>
        public void ParseModel(Trunk model)
        {
            SipConfigurationMode = model.ConfigurationMode;
            DtmfType = model.DtmfType;
            _pbx.HostName = model.PbxIpAddress;
            _pbx.Port = model.PbxPort;
            _backupPbx.HostName = model.BackupPbxIpAddress;
            _backupPbx.Port = model.BackupPbxPort;
            _stunServer.HostName = model.StunServerIpAddress;
            _stunServer.Port = model.StunServerPort;
            _outboundProxy.HostName = model.OutboundServerIpAddress;
            _outboundProxy.Port = model.OutboundServerPort;
            // A model without a timeout keeps the current value, which is 240 on a new instance.
            if(model.RegistrationTimeoutSeconds.HasValue) RegistrationTimeoutSeconds = model.RegistrationTimeoutSeconds.Value;
            SipTransportType = model.SipTransportType;
            UserDomain = model.UserDomain;
            // The trunk part of the same model is handled by the nested configuration, after the
            // SIP fields.
            TrunkConfiguration.ParseModel(model);
        }

        public void ApplyToModel(Trunk model)
        {
            // Values are read through the getters, so mode rules apply. In DevicesViaKsu the model
            // gets the local SIP address on port 5060, an empty backup with port 0, no STUN or
            // outbound host, RFC2833 and UDP. Those getters also write the forced values into the
            // live locations.
            model.ConfigurationMode = SipConfigurationMode;
            model.DtmfType = DtmfType;
            model.PbxIpAddress = Proxy?.HostName;
            // The model port is not nullable here, so a proxy without a port is written as 5060.
            model.PbxPort = Proxy?.Port ?? DefaultPbxPort;
            model.BackupPbxPort = BackupProxy?.Port;
            model.BackupPbxIpAddress = BackupProxy?.HostName;
            model.StunServerIpAddress = StunServer?.HostName;
            model.StunServerPort = StunServer?.Port;
            model.OutboundServerIpAddress = OutboundProxy?.HostName;
            model.OutboundServerPort = OutboundProxy?.Port;
            model.SipTransportType = SipTransportType;
            // Null unless the mode is ExtensionViaExternalPbx, because of the UserDomain getter.
            model.UserDomain = UserDomain;
            model.RegistrationTimeoutSeconds = RegistrationTimeoutSeconds;
            TrunkConfiguration.ApplyToModel(model);
        }

        /// <summary>
        /// Fails only when the count is strictly above the limit: with a limit of 3, three
        /// non-local extensions pass but a fourth fails. Adding is already disabled at three, so
        /// the error appears only when extensions arrive some other way. The error is attached to
        /// both non-local views.
        /// </summary>
        public static ValidationResult ValidateExtensionLimit(SipConfiguration config)
        {
            if (!ExtensionLimit.HasValue) return ValidationResult.Success;
            var count = config.GetExtensionCount();
            if (count > ExtensionLimit.GetValueOrDefault() && ExtensionLimit.HasValue)
                return new ValidationResult(
                    $"Extensions over limit (limit {ExtensionLimit}).  Performance will suffer.",
                    new[] {"DirectSipExtensions", "PromptingSipExtensions"});
            return ValidationResult.Success;
        }

        /// <summary>
        /// Applies only in ExtensionViaExternalPbx mode and only when extensions exist; it requires
        /// a proxy host and rejects a proxy or outbound proxy equal to any discovered local
        /// address.
        /// </summary>
        public static ValidationResult ValidateExternalProxy(SipConfiguration config)
        {
            if (config.SipConfigurationMode != SipConfigurationModes.ExtensionViaExternalPbx)
                return ValidationResult.Success;
            // A null list gives null, which is not false, so with no device list the proxy checks
            // still run.
            if (config.Extensions?.Any() == false) return ValidationResult.Success;
            // A missing or whitespace-only proxy host fails here, before any address comparison.
            if (string.IsNullOrWhiteSpace(config.Proxy.HostName))
                return new ValidationResult("Must provide proxy when in External via Extensions mode and extensions are defined.");
            // Discovered addresses are parsed with IPAddress.Parse and compared as addresses,
            // while proxy hosts that are not literal IP addresses, such as host names, skip the
            // comparison.
            if (config.ParentSystem.LocalSystem?.DiscoveredIpAddresses.Any() == true)
            {
                foreach (var sip in config.ParentSystem.LocalSystem.DiscoveredIpAddresses)
                {
                    IPAddress proxy;
                    if (IPAddress.TryParse(config.Proxy.HostName ?? string.Empty, out proxy))
                    {
                        if (IPAddress.Parse(sip).Equals(proxy))
                            return
                                new ValidationResult(
                                    "Cannot use local address (" + sip +
                                    ") as a proxy when in External via Extensions mode.", new[] {"Proxy"});
                    }
                    IPAddress outbound;
                    if (IPAddress.TryParse(config.OutboundProxy.HostName ?? string.Empty, out outbound))
                    {
                        if (IPAddress.Parse(sip).Equals(outbound))
                            return new ValidationResult("Cannot use local address (" + sip + ") as a proxy when in External via Extensions mode.", new[]{"OutboundProxy"});
                    }
                }
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Counts only non-local extensions, the ones shown in the direct and prompting views; it
        /// is 0 when there is no list.
        /// </summary>
        private int GetExtensionCount()
        {
            return Extensions?.Count(e => !e.IsLocal) ?? 0;
        }

        private bool CanAddExtensions()
        {
            if (ExtensionLimit.HasValue)
            {
                // With a limit of 3 and three non-local extensions this returns false, so a fourth
                // cannot be added through the direct or prompting commands.
                return (GetExtensionCount() < ExtensionLimit.Value);
            }
            return true;
        }

        /// <summary>
        /// The sender and event are ignored: any property change on the backup location notifies
        /// every extension, since their IsBackup value depends on it.
        /// </summary>
        private void BackupPbxIpAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Extensions != null)
            {
                foreach (var extension in Extensions)
                {
                    extension.RaisePropertyChanged("IsBackup");
                }
            }
        }

        /// <summary>
        /// Each list change can move the count across the limit, so the add commands are asked to
        /// re-check can-execute.
        /// </summary>
        private void Extensions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            (AddDirectSipExtensionCommand as RelayCommand)?.RaiseCanExecuteChanged();
            (AddPromptingSipExtensionCommand as RelayCommand)?.RaiseCanExecuteChanged();
            (AddLocalSipExtensionCommand as RelayCommand)?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// FilterEventArgs.Accepted starts as true, so an item that is not an ISIPExtension is left
        /// visible in every view.
        /// </summary>
        private void promptingSipExtensions_Filter(object sender, FilterEventArgs e)
        {
            var extension = e.Item as ISIPExtension;
            if (extension != null)
            {
                e.Accepted = !extension.IsLocal && !extension.HasAction;
            }
        }

        /// <summary>
        /// The direct view is the complement of the prompting view among non-local extensions,
        /// split on HasAction.
        /// </summary>
        private void directSipExtensions_Filter(object sender, FilterEventArgs e)
        {
            var extension = e.Item as ISIPExtension;
            if (extension != null)
            {
                e.Accepted = !extension.IsLocal && extension.HasAction;
            }
        }

        /// <summary>
        /// Local extensions go only to this view, whatever their action state.
        /// </summary>
        private void localSipExtensions_Filter(object sender, FilterEventArgs e)
        {
            var extension = e.Item as ISIPExtension;
            if (extension != null)
            {
                e.Accepted = extension.IsLocal;
            }
        }

        private bool removeLocalSipExtension_CanExecute() => CurrentlySelectedLocalSipExtension != null;

        /// <summary>
        /// The selection is captured before the await, so the extension removed is the one named in
        /// the prompt even if the selection changes while the prompt is open. Removal happens only
        /// when the user confirms.
        /// </summary>
        private async void removeLocalSipExtension_Execute()
        {
            var owner = LocalTelDevice as ISipExtensionOwner;
            if (owner != null && CurrentlySelectedLocalSipExtension != null)
            {
                var toremove = CurrentlySelectedLocalSipExtension;
                var text = toremove.Extension.HasValue ? toremove.Extension.ToString() : "Unkown Extension";
                if (await Messages.UserVerifyDeletion(text))
                {
                    owner.SIPExtensions.Remove(toremove);
                }
            }
        }

        /// <summary>
        /// The new extension is added to the device's list and selected, which also enables the
        /// local remove command.
        /// </summary>
        private void addLocalSipExtension_Execute()
        {
            var owner = LocalTelDevice as ISipExtensionOwner;
            if (owner != null)
            {
                var newextension = new SIPExtension(owner, false, true);
                owner.SIPExtensions.Add(newextension);
                CurrentlySelectedLocalSipExtension = newextension;
            }
        }

        private bool removePromptingSipExtension_CanExecute() => CurrentlySelectedPromptingSipExtension != null;

        /// <summary>
        /// The extension number, or a fixed text when it has none, is shown in the delete prompt;
        /// the extension is removed only on confirmation.
        /// </summary>
        private async void removePromptingSipExtension_Execute()
        {
            var owner = LocalTelDevice as ISipExtensionOwner;
            if (owner != null && CurrentlySelectedPromptingSipExtension != null)
            {
                var text = CurrentlySelectedPromptingSipExtension.Extension.HasValue
                    ? CurrentlySelectedPromptingSipExtension.Extension.ToString()
                    : "Unknown Extension";
                if (await Messages.UserVerifyDeletion(text))
                {
                    owner.SIPExtensions.Remove(CurrentlySelectedPromptingSipExtension);
                }
            }
        }

        /// <summary>
        /// Shares the limit gate with the direct add command; the new extension is selected so the
        /// user can edit it at once.
        /// </summary>
        private void addPromptingSipExtension_Execute()
        {
            var owner = LocalTelDevice as ISipExtensionOwner;
            if (owner != null)
            {
                var newextension = new SIPExtension(owner, false, false);
                owner.SIPExtensions.Add(newextension);
                CurrentlySelectedPromptingSipExtension = newextension;
            }
        }

        private bool removeDirectSipExtension_CanExecute() => CurrentlySelectedDirectSipExtension != null;

        /// <summary>
        /// After a confirmed delete, the extension's action is also removed from the device if it
        /// has one and the device still holds it, so no orphaned action stays behind.
        /// </summary>
        private async void removeDirectSipExtension_Execute()
        {
            var owner = LocalTelDevice as ISipExtensionOwner;
            if (owner != null && CurrentlySelectedDirectSipExtension != null)
            {
                var toremove = CurrentlySelectedDirectSipExtension;
                var text = toremove.Extension.HasValue ? toremove.Extension.ToString() : "Unknown Extension";
                if (await Messages.UserVerifyDeletion(text))
                {
                    owner.SIPExtensions.Remove(toremove);
                    // The device is cast directly, so this step needs the SIP extension owner to
                    // implement IActionOwner as well.
                    var actionOwner = (IActionOwner) owner;
                    if (toremove.HasAction && toremove.DefinedAction != null &&
                        actionOwner.Actions.Contains(toremove.DefinedAction))
                    {
                        actionOwner.RemoveAction(toremove.DefinedAction);
                    }
                }
            }
        }

        /// <summary>
        /// Creates an action on the device and links the new extension to it by ID before adding
        /// the extension to the list, so the extension already carries its link when the list
        /// raises CollectionChanged.
        /// </summary>
        private void addDirectSipExtension_Execute()
        {
            var owner = LocalTelDevice as ISipExtensionOwner;
            if (owner != null)
            {
                var extension = new SIPExtension(owner, true, false);
                var action = new VACSAction(owner);
                owner.AddAction(action);
                extension.DefinedActionID = action.ID;
                owner.SIPExtensions.Add(extension);
                CurrentlySelectedDirectSipExtension = extension;
            }
        }

        /// <summary>
        /// Builds a new Trunk from the current state; because it goes through ApplyToModel, the
        /// mode rules and their getter side effects apply here too.
        /// </summary>
        public Trunk GenerateModel()
        {
            var t = new Trunk();
            ApplyToModel(t);
            return t;
        }
    }
}
