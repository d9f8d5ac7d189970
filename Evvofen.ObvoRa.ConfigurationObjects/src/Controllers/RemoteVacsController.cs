/*
 * Models a remote VACS controller within a parent system for the configuration editor, holding its
 * system number, audio transport, audio bus, lifeline and bridge device selections and a list of
 * RTP transmitters. Lookup properties store only an ID or number and look up the full object from
 * the parent system's collections on each read, so each ID setter raises change notices for the
 * matching object property too. The transport choice is limited to what the parent system offers,
 * and it decides which other fields are shown, filtered and validated. BeginEdit snapshots the
 * state and CancelEdit restores it, while ParseModel and ApplyToModel copy state to and from the
 * VacsController model.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Net;
    using System.Windows.Data;
    using System.Windows.Input;

    using GalaSoft.MvvmLight.Command;

    using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
    using GUI.Tools.DataAnnotations;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.Resources;
    using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
    using Evvofen.ObvoRa.Model;
    using RtpTransmitter = Evvofen.ObvoRa.ConfigurationObjects.RtpTransmitter;
    using Evvofen.ObvoRa.Types;

    using Evvofen.GUI.Tools;

    /// <summary>
    /// This class represents a client/remote VACS in a station
    /// </summary>
    public class RemoteVacsController : Controller, IRemoteVacsController, IRtpTransmitterOwner, IBridgeDeviceOwner
    {
        #region Public Fields
        /// <summary>
        /// Represents the maximum number of RtpTransmitters a RemoteVacsController can have.
        /// </summary>
        public const int MaxRtpTransmitters = 50;
        #endregion

        #region Backing Fields
        /// <summary>
        /// The add rtp transmitter command.
        /// </summary>
        private RelayCommand _addRtpTransmitterCommand;

        /// <summary>
        /// The audio bus number.
        /// </summary>
        private uint? _audioBusNumber;

        /// <summary>
        /// The audio transport.
        /// </summary>
        private AudioTransportType _audioTransport;

        /// <summary>
        /// The back end object.
        /// </summary>
        private RemoteVacsController _beforeEdit;

        /// <summary>
        /// The bridge device id.
        /// </summary>
        private int? _bridgeDeviceId;

        /// <summary>
        /// The lifeline id.
        /// </summary>
        private int? _lifelineId;

        /// <summary>
        /// The remove rtp transmitter command.
        /// </summary>
        private RelayCommand _removeRtpTransmitterCommand;
        
        /// <summary>
        /// The rtp transmitters.
        /// </summary>
        private ObservableCollection<IRtpTransmitter> _rtpTransmitters;

        /// <summary>
        /// The system number.
        /// </summary>
        private int _systemNumber;
        #endregion

        /// <summary>
        /// Initializes a new instance of the RemoteVacsController class.
        /// </summary>
        /// <param name="parentSystem">
        /// The vacs object containing this client.
        /// </param>
        public RemoteVacsController(IVacs parentSystem) : base(parentSystem)
        {
            // Assigning through the property setter wraps the new list in an ObservableCollection
            // and hooks its CollectionChanged handler, so the transmitters added below go into
            // that observable collection.
            this.RtpTransmitters = new List<IRtpTransmitter>();
            // Each new controller starts with DefaultRtpTransmitters transmitters, each owned by
            // this controller.
            for (int i = 0; i < DefaultRtpTransmitters; i++)
            {
                this.RtpTransmitters.Add(new RtpTransmitter(this));
            }

            _rtpTransmitters.CollectionChanged += this.RtpTransmitters_CollectionChanged;
        }
        
        #region Properties
        /// <summary>
        /// Gets or sets the system number.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(ApplicationStrings), Name = "SystemNumber", Description = "ttSystemNumber")]
        [Required]
        [Range(1, 32)]
        [SmallField]
        [UniqueInOwner("ParentSystem", new[] { "Controllers" }, IgnoreMemberPath = "IgnoreUniquenessCheck")]
        public int SystemNumber
        {
            get
            {
                return this._systemNumber;
            }

            set
            {
                // The early return keeps an unchanged value from raising notifications on the
                // controller and on every transmitter.
                if (this._systemNumber == value)
                {
                    return;
                }

                this._systemNumber = value;
                this.RaisePropertyChanged(() => this.SystemNumber);

                // Each transmitter announces that its AudioIP and AudioPort changed, so bindings
                // on those transmitter properties reread them after the system number changes.
                foreach (var tx in this.RtpTransmitters)
                {
                    tx.RaisePropertyChanged(() => tx.AudioIP);
                    tx.RaisePropertyChanged(() => tx.AudioPort);
                }
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether ignore uniqueness check.
        /// </summary>
        [Hidden]
        public bool IgnoreUniquenessCheck
        {
            get
            {
                // When the parent system does not require unique system numbers this returns true,
                // and the UniqueInOwner attribute on SystemNumber reads it through
                // IgnoreMemberPath to skip the check across the parent's Controllers.
                return !this.ParentSystem.RequireSystemNumberUniqueness;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is dante.
        /// </summary>
        [Hidden]
        public bool IsDante
        {
            get
            {
                return this.AudioTransport == AudioTransportType.Dante;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is cobranet.
        /// </summary>
        [Hidden]
        public bool IsCobranet
        {
            get
            {
                // True for plain Cobranet, and for DanteCobranet only when the parent system is
                // Dante; this decides whether RemoteTx is shown and whether its getter returns a
                // value.
                return this.AudioTransport == AudioTransportType.Cobranet
                       ||
                       (this.AudioTransport == AudioTransportType.DanteCobranet && this.ParentSystem.IsDante);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this RemoteVacsController is capable of having a bridge device.
        /// A remote VACS that uses Cobranet, Dante, or a Dante/Cobranet bridge.
        /// </summary>
        [Hidden]
        public bool CanHaveBridgeDevice
        {
            get
            {
                // Cobranet, Dante and DanteCobranet allow a bridge device; AudioBus, RTP and
                // Tunneled do not, and for them the BridgeDevice field is hidden.
                bool canHave = AudioTransport == AudioTransportType.Cobranet || AudioTransport == AudioTransportType.Dante;
                bool isDantecobranet = AudioTransport == AudioTransportType.DanteCobranet;
                return canHave || isDantecobranet;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this RemoteVacsController uses audiobuses.
        /// </summary>
        [Hidden]
        public bool HasAudioBuses
        {
            get
            {
                // Only the AudioBus transport shows the AudioBus field, through its
                // VisibilityControlled attribute.
                return this.AudioTransport == AudioTransportType.AudioBus;
            }
        }

        /// <summary>
        /// Gets or sets the audio bus number.
        /// </summary>
        [Hidden]
        public uint? AudioBusNumber
        {
            get
            {
                return this._audioBusNumber;
            }

            set
            {
                // There is no equality check here, so assigning the same value still raises a
                // notification.
                this._audioBusNumber = value;
                this.RaisePropertyChanged(() => this.AudioBusNumber);
            }
        }

        /// <summary>
        /// Gets or sets the audio bus.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "AudioBus")]
        [VisibilityControlled("HasAudioBuses")]
        [SmallField]
        [ItemLookupField("BusEntries", "BusNumber", CollectionFilter = "BusEntries_Filter")]
        public IAudioBusEntry AudioBus
        {
            get
            {
                // Without a stored number there is nothing to look up, so null is returned before
                // the parent's bus entries are read.
                if (!this.AudioBusNumber.HasValue)
                {
                    return null;
                }

                // A missing parent, local system or entry list becomes an empty list, so the
                // lookup gives null instead of throwing; a stored number 3 with no entry numbered
                // 3 also gives null.
                var entries = this.BusEntries?.ToList() ?? new List<IAudioBusEntry>();
                return entries.FirstOrDefault(b => b.BusNumber == this.AudioBusNumber);
            }

            set
            {
                // Only the bus number is kept; clearing the selection with null stores null.
                this.AudioBusNumber = value?.BusNumber;
            }
        }

        /// <summary>
        /// Gets the bus entries.
        /// </summary>
        [Hidden]
        public IEnumerable<IAudioBusEntry> BusEntries
        {
            get
            {
                // The null-conditional chain returns null when the controller has no parent or the
                // parent has no local system.
                return this.ParentSystem?.LocalSystem?.BusEntries;
            }
        }

        /// <summary>
        /// Gets the add RTP transmitter command.
        /// </summary>
        [Hidden]
        public ICommand AddRtpTransmitterCommand
        {
            get
            {
                // The command is built on first read and cached, so later reads return the same
                // instance, and RtpTransmitters_CollectionChanged raises CanExecuteChanged on that
                // instance.
                return this._addRtpTransmitterCommand
                       ?? (this._addRtpTransmitterCommand = new RelayCommand(
                               this.AddRtpTransmitter_Execute,
                               this.AddRtpTransmitter_CanExecute));
            }
        }

        /// <summary>
        /// Gets the remove RTP transmitter command.
        /// </summary>
        [Hidden]
        public ICommand RemoveRtpTransmitterCommand
        {
            get
            {
                // This command is cached the same way as the add command; removal is allowed only
                // while more than one transmitter remains.
                return this._removeRtpTransmitterCommand
                       ?? (this._removeRtpTransmitterCommand = new RelayCommand(
                               this.RemoveRtpTransmitter_Execute,
                               this.RemoveRtpTransmitter_CanExecute));
            }
        }

        /// <summary>
        /// Gets or sets the rtp transmitters.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "RTPTransmitters")]
        [CustomValidation(typeof(RemoteVacsController), "ValidateRtpTransmitters")]
        [AllValid]
        [StandaloneField]
        public IList<IRtpTransmitter> RtpTransmitters
        {
            get
            {
                return this._rtpTransmitters;
            }

            set
            {
                // Passing the current collection back is a no-op; any other list, even one with
                // the same items, is copied.
                if (Equals(this._rtpTransmitters, value))
                {
                    return;
                }

                if (this._rtpTransmitters != null)
                {
                    // The old collection is unhooked before it is replaced, so its later changes
                    // no longer refresh the commands.
                    this._rtpTransmitters.CollectionChanged -= this.RtpTransmitters_CollectionChanged;
                }

                // The incoming list is copied into a new ObservableCollection, so later changes to
                // the caller's list are not seen here; changes must go through the collection this
                // property returns.
                this._rtpTransmitters = value != null
                                            ? new ObservableCollection<IRtpTransmitter>(value)
                                            : null;

                if (this._rtpTransmitters != null)
                {
                    this._rtpTransmitters.CollectionChanged += this.RtpTransmitters_CollectionChanged;
                }

                // This is raised even when the new value is null, and a null collection disables
                // both commands because each CanExecute check requires a collection.
                this.RaisePropertyChanged(() => this.RtpTransmitters);
            }
        }

        /// <summary>
        /// The local remote tx id.
        /// </summary>
        private int? _remoteTx = 1;
        /// <summary>
        /// Gets or sets the local remote tx id.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "RemoteTx", Description = "ttRemoteTx")]
        [VisibilityControlled("IsCobranet")]
        [Required]
        [Range(1, 32)]
        [SmallField]
        public int? RemoteTx
        {
            get
            {
                // Outside Cobranet the value reads as null and the stored one is left alone; under
                // Cobranet a null stored value is replaced with the default of 1 on read, so
                // switching back to Cobranet shows 1 instead of an empty field.
                return this.IsCobranet ? _remoteTx ?? (this._remoteTx = 1) : (int?)null;
            }

            set
            {
                // The comparison is with the stored field, not the getter, so a value set while
                // the getter returns null is still stored.
                if (this._remoteTx == value)
                {
                    return;
                }

                this._remoteTx = value;
                this.RaisePropertyChanged(() => this.RemoteTx);
            }
        }
        
        /// <summary>
        /// Gets or sets the lifeline ID.
        /// </summary>
        [Hidden]
        public int? LifelineID
        {
            get
            {
                return this._lifelineId;
            }

            set
            {
                if (this._lifelineId == value)
                {
                    return;
                }

                this._lifelineId = value;
                this.RaisePropertyChanged(() => this.LifelineID);
                // LifelineSystem is derived from LifelineID, so both changes are announced.
                this.RaisePropertyChanged(() => this.LifelineSystem);
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether lifeline system.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "LifelineSystem", Description = "ttLifelineSystem")]
        [MediumField]
        [ItemLookupField("Controllers", "DisplayString", CollectionFilter = "LifelineSystems_Filter")]
        public VacsLifeline LifelineSystem
        {
            get
            {
                // The lifeline is looked up by ID among the parent's controllers on each read; a
                // null parent, a null ID or an ID with no matching VacsLifeline gives null.
                return this.ParentSystem?.Controllers.OfType<VacsLifeline>().FirstOrDefault(s => s.ID == this.LifelineID);
            }

            set
            {
                if (value == null)
                {
                    // Clearing the selection stores a null ID, which LifelineSystem then reads
                    // back as null.
                    this.LifelineID = null;
                }
                else
                {
                    this.LifelineID = value.ID;
                }
            }
        }

        /// <summary>
        /// Gets the system device list.
        /// </summary>
        [Hidden]
        public IEnumerable<IDevice> SystemDeviceList
        {
            get
            {
                // This is the source list for the BridgeDevice lookup and is null when there is no
                // parent.
                return this.ParentSystem?.DeviceList;
            }
        }
 
        
        /// <summary>
        /// Gets or sets the bridge device id.
        /// </summary>
        [Hidden]
        public int? BridgeDeviceID
        {
            get
            {
                return this._bridgeDeviceId;
            }

            set
            {
                if (this._bridgeDeviceId == value)
                {
                    return;
                }

                this._bridgeDeviceId = value;
                this.RaisePropertyChanged(() => this.BridgeDeviceID);
                // BridgeDevice is looked up from this ID, so its notice is raised as well.
                this.RaisePropertyChanged(() => this.BridgeDevice);
            }
        }

        /// <summary>
        /// Gets or sets the audio transport.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "AudioTransport", Description = "ttAudioTransport")]
        [MediumField]
        [ItemLookupField("AvailableAudioTransportTypes", null)]
        public AudioTransportType AudioTransport
        {
            get
            {
                // The stored transport is returned only if the parent system currently offers it;
                // otherwise the first offered type is used. For example, a stored Dante on a
                // parent that has a synchronous soundcard but is not Dante reads as AudioBus, and
                // on a parent that is neither synchronous, Dante nor Cobranet it reads as RTP.
                var availableTypes = this.AvailableAudioTransportTypes;
                // First always finds a value, because RTP and Tunneled are always offered.
                return availableTypes.Contains(this._audioTransport)
                           ? this._audioTransport
                           : availableTypes.First();
            }

            set
            {
                // The comparison is against the stored field, so assigning the value the getter
                // already shows through the fallback still stores it and raises the notices.
                if (this._audioTransport == value)
                {
                    return;
                }

                this._audioTransport = value;
                // Every property that depends on the transport is announced, so the view reapplies
                // visibility, lookups and filters.
                this.RaisePropertyChanged(() => this.SystemDeviceList);
                this.RaisePropertyChanged(() => this.BridgeDevice);
                this.RaisePropertyChanged(() => this.AudioTransport);
                this.RaisePropertyChanged(() => this.HasAudioBuses);
                this.RaisePropertyChanged(() => this.CanHaveBridgeDevice);
                this.RaisePropertyChanged(() => this.IsDante);
                this.RaisePropertyChanged(() => this.IsCobranet);
            }
        }

        /// <summary>
        /// Gets the available audio transport types.
        /// </summary>
        [Hidden]
        public IEnumerable<AudioTransportType> AvailableAudioTransportTypes
        {
            get
            {
                // Types are yielded in a fixed order, and the first one is the fallback for
                // AudioTransport: AudioBus and DanteCobranet for synchronous soundcards, then
                // Dante and Cobranet as the parent supports them, then RTP and Tunneled, which are
                // always present.
                if (this.ParentSystem.SoundcardType == SoundcardTypes.Synchronous)
                {
                    yield return AudioTransportType.AudioBus;
                    yield return AudioTransportType.DanteCobranet;
                }

                if (this.ParentSystem.IsDante)
                {
                    yield return AudioTransportType.Dante;
                }

                if (this.ParentSystem.IsCobranet)
                {
                    yield return AudioTransportType.Cobranet;
                }

                yield return AudioTransportType.RTP;

                yield return AudioTransportType.Tunneled;
            }
        }

        /// <summary>
        /// Gets or sets the bridge device.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "BridgeDevice", Description = "ttBridgeDevice")]
        [ItemLookupField("SystemDeviceList", "DisplayString", CollectionFilter = "BridgeDevices_Filter")]
        [VisibilityControlled("CanHaveBridgeDevice")]
        [MediumField]
        [CustomValidation(typeof(RemoteVacsController), "ValidateBridgeDevice")]
        public IDevice BridgeDevice
        {
            get
            {
                // The device is looked up by ID in the parent's device list on each read, giving
                // null when no device has that ID.
                return this.SystemDeviceList.FirstOrDefault(d => d.ID == this.BridgeDeviceID);
            }

            set
            {
                // Only the ID is stored; the BridgeDeviceID setter raises the notices for both
                // properties.
                this.BridgeDeviceID = value?.ID;
            }
        }
        #endregion

        #region Overriden Properties
        /// <summary>
        /// Gets all ip addresses.
        /// </summary>
        [Hidden]
        public override IEnumerable<string> AllIpAddresses
        {
            get
            {
                // A remote controller reports only its own IP, as a one-item sequence.
                yield return this.IP;
            }
        }

        /// <summary>
        /// Gets all typed ip addresses.
        /// </summary>
        [Hidden]
        public override IEnumerable<IPAddress> AllTypedIpAddresses
        {
            get
            {
                // This is the same single address as AllIpAddresses, in typed form.
                yield return this.TypedIP;
            }
        }
        #endregion

        #region IController Properties
        /// <summary>
        /// Gets the controllers.
        /// </summary>
        [Hidden]
        public IEnumerable<IController> Controllers
        {
            get
            {
                // This exposes the parent's controllers, and the LifelineSystem lookup names it as
                // its item source.
                return this.ParentSystem?.Controllers;
            }
        }
        #endregion

        #region Abstract Overrides
        /// <summary>
        /// Gets the controller type.
        /// </summary>
        [Hidden]
        protected override AnnouncementControllerType ControllerType
        {
            get
            {
                // This tells the base Controller that this is the remote kind of controller.
                return AnnouncementControllerType.Remote;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Retrieve the next id for a tx
        /// </summary>
        public int NextRtpTransmitterID()
        {
            // Appending 0 makes an empty list give 1; otherwise the result is one more than the
            // highest ID, so IDs 1, 3 and 7 give 8 and gaps are not reused.
            return this.RtpTransmitters
                .Select(tx => tx.ID)
                .Concat(new[] { 0 })
                .Max() + 1;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The begin edit.
        /// </summary>
        public override void BeginEdit()
        {
            // Only the first BeginEdit takes a snapshot; repeated calls before EndEdit or
            // CancelEdit keep the earliest state.
            if (this._beforeEdit == null)
            {
                // MemberwiseClone is a shallow copy, so without the next step the snapshot would
                // share the live transmitter collection and transmitter objects.
                this._beforeEdit = this.MemberwiseClone() as RemoteVacsController;

                if (this._beforeEdit != null)
                {
                    // The snapshot gets its own collection of cloned transmitters, so edits to the
                    // live transmitters do not change the saved state.
                    this._beforeEdit._rtpTransmitters = new ObservableCollection<IRtpTransmitter>();

                    foreach (var tx in this.RtpTransmitters)
                    {
                        this._beforeEdit._rtpTransmitters.Add(tx.Clone());
                    }
                }
            }

            base.BeginEdit();
        }

        /// <summary>
        /// The cancel edit.
        /// </summary>
        public override void CancelEdit()
        {
            if (this._beforeEdit != null)
            {
                // Restoring through the property setters raises the usual change notices, so
                // bindings and dependent properties refresh.
                this.AudioBusNumber = this._beforeEdit.AudioBusNumber;
                this.AudioTransport = this._beforeEdit.AudioTransport;
                this.BridgeDeviceID = this._beforeEdit.BridgeDeviceID;
                this.LifelineID = this._beforeEdit.LifelineID;
                // The snapshot's RemoteTx getter returns null unless the snapshot reads as
                // Cobranet, so a non-Cobranet snapshot stores null here, and the getter turns it
                // back into 1 under Cobranet.
                this.RemoteTx = this._beforeEdit.RemoteTx;
                this.SystemNumber = this._beforeEdit.SystemNumber;
                
                // The live collection is cleared and refilled instead of replaced, so
                // CollectionChanged fires and the command states update; the restored items are
                // the clones made in BeginEdit.
                this._rtpTransmitters.Clear();

                foreach (var tx in this._beforeEdit.RtpTransmitters)
                {
                    this._rtpTransmitters.Add(tx);
                }
            }

            // The snapshot is dropped whether or not one existed, so the next BeginEdit takes a
            // new one.
            this._beforeEdit = null;
            base.CancelEdit();
        }

        /// <summary>
        /// The end edit.
        /// </summary>
        public override void EndEdit()
        {
            // Keeping the edits only requires discarding the snapshot.
            this._beforeEdit = null;
            base.EndEdit();
        }

        /// <summary>
        /// The apply to model.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        public override void ApplyToModel(VacsController model)
        {
            base.ApplyToModel(model);

            // The base model fields are written first, then the remote-specific ones;
            // AudioTransport and RemoteTx are written as their getters read them, so the transport
            // may be the fallback type and RemoteTx is null outside Cobranet.
            model.AudioBusId = this.AudioBusNumber;
            model.AudioTransport = this.AudioTransport;
            model.BridgeDeviceID = this.BridgeDeviceID;
            model.LifelineID = this.LifelineID;
            model.RemoteTx = this.RemoteTx;
            model.SystemNumber = this.SystemNumber;

            // A new model transmitter list is built and assigned, replacing whatever list the
            // model held.
            var rtpTransmitters = new List<Evvofen.ObvoRa.Model.RtpTransmitter>();
            foreach (var tx in this.RtpTransmitters)
            {
                var txModel = new Evvofen.ObvoRa.Model.RtpTransmitter();
                tx.ApplyToModel(txModel);
                rtpTransmitters.Add(txModel);
            }

            model.RtpTransmitters = rtpTransmitters;
        }
        
        /// <summary>
        /// The parse model.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        public override void ParseModel(VacsController model)
        {
            base.ParseModel(model);

            // Values go through the setters, so change notices fire during parsing.
            this.AudioBusNumber = model.AudioBusId;
            this.AudioTransport = model.AudioTransport;
            this.BridgeDeviceID = model.BridgeDeviceID;
            this.LifelineID = model.LifelineID;
            // A null RemoteTx in the model leaves the current value in place instead of clearing
            // it.
            if (model.RemoteTx.HasValue)
                this.RemoteTx = model.RemoteTx.Value;
            this.SystemNumber = model.SystemNumber;
            
            // Existing transmitters, including the defaults from the constructor, are discarded; a
            // model with no transmitter list leaves the collection empty.
            this._rtpTransmitters.Clear();
            if (model.RtpTransmitters != null)
            {
                foreach (var tx in model.RtpTransmitters)
                {
                    // Each parsed transmitter is owned by this controller, like the ones created
                    // by the constructor and the add command.
                    var rtpTx = new RtpTransmitter(this);
                    rtpTx.ParseModel(tx);
                    this._rtpTransmitters.Add(rtpTx);
                }
            }
        }
        #endregion

        #region Validation Routines
        #region Transmitters
        /// <summary>
        /// Used to validate the amount of rtp transmitters
        /// </summary>
        public static ValidationResult ValidateRtpTransmitters(object value, ValidationContext context)
        {
            // The value argument is not used; the controller is read from the validation context,
            // and any other object passes.
            var controller = context.ObjectInstance as RemoteVacsController;
            if (controller == null)
                return ValidationResult.Success;

            // Ensure that if RTP, the transmitters collection is not null nor empty
            if (controller.AudioTransport == AudioTransportType.RTP
                && !(controller.RtpTransmitters?.Any() ?? false))
                return new ValidationResult(ApplicationStrings.ttNoRtpTransmitters, new[] { nameof(RemoteVacsController.RtpTransmitters) });

            return ValidationResult.Success;
        }
        #endregion

        #region Bridge Device
        /// <summary>
        /// Used to validate the bridge device
        /// </summary>
        public static ValidationResult ValidateBridgeDevice(object value, ValidationContext context)
        {
            // As in ValidateRtpTransmitters, the controller comes from the context and any other
            // object passes.
            var controller = context.ObjectInstance as RemoteVacsController;
            if (controller == null)
                return ValidationResult.Success;

            //Make sure we dont have a bridge device such as this being used by another remote (dante only)
            if(controller.AudioTransport == AudioTransportType.Dante)
            {
                if(controller.BridgeDevice != null)
                {
                    // The method searches the parent's other bridge device owners for one with the
                    // same bridge device; a single match fails Dante validation.
                    var bridgeDevice = controller.ParentSystem.Controllers.OfType<IBridgeDeviceOwner>()
                    .FirstOrDefault(c => c != controller && c.BridgeDevice == controller.BridgeDevice);
                    if (bridgeDevice != null)
                        return new ValidationResult("Dante/Dante bridge devices must be unique", new[] { nameof(RemoteVacsController.BridgeDevice) });

                }
            }

            // DanteCobranet requires a bridge device, while Dante and Cobranet pass when none is
            // selected.
            if (controller.AudioTransport == AudioTransportType.DanteCobranet)
            {
                if (controller.BridgeDevice == null)
                {
                    return new ValidationResult("Must provide a Digital Audio Bridge for Cobranet/Dante systems.", new[] { nameof(RemoteVacsController.BridgeDevice) });
                }
            }

            return ValidationResult.Success;
        }
        #endregion
        #endregion

        #region Filters
        /// <summary>
        /// Filters the current lifeline system list.
        /// </summary>
        public void LifelineSystems_Filter(object sender, FilterEventArgs e)
        {
            // Items that are not lifelines are hidden, because the lifeline lookup draws from all
            // of the parent's controllers.
            var lifeline = e.Item as IVacsLifeline;
            if (lifeline == null)
            {
                e.Accepted = false;
                return;
            }

            // A lifeline already chosen by another remote controller is hidden so that two remotes
            // cannot pick the same one; this controller's own choice stays visible.
            var lifelineAssigned = this.ParentSystem.Controllers.OfType<IRemoteVacsController>()
                                       .FirstOrDefault(c => c != this && c.LifelineID == lifeline.ID);

            if (lifelineAssigned != null)
            {
                e.Accepted = false;
            }
            else if (this.ParentSystem.LocalSystem?.LifelineSystem == lifeline)
            {
                // The lifeline used by the parent's local system is hidden as well.
                e.Accepted = false;
            }
            else
            {
                e.Accepted = true;
            }
        }
        /// <summary>
        /// Filters the current dvi list.
        /// </summary>
        public void BridgeDevices_Filter(object sender, FilterEventArgs e)
        {
            var device = e.Item as IDevice;
            // DanteCobranet offers only MultipleDviPort devices and skips the checks below.
            if (AudioTransport == AudioTransportType.DanteCobranet)
            {
                e.Accepted = device?.Type == DeviceTypes.MultipleDviPort;
                return;
            }

            var localController = this.ParentSystem?.LocalSystem;
            // Without a device list the method returns and leaves e.Accepted as it came in.
            if (this.ParentSystem?.DeviceList == null)
                return;

            if (localController != null)
            {
                // The item starts as rejected, and only the matching cases below accept it.
                e.Accepted = false;
                // The parent's transport is taken as RTP by default, Dante if the parent is Dante,
                // and Cobranet if it is Cobranet, with Cobranet winning when both are set.
                var audioTransport = AudioTransportType.RTP;
                if (this.ParentSystem?.IsDante ?? false)
                    audioTransport = AudioTransportType.Dante;
                if (this.ParentSystem?.IsCobranet ?? false)
                    audioTransport = AudioTransportType.Cobranet;
                // Allow the same type of device to be utilized.
                if (audioTransport == AudioTransportType.Cobranet && AudioTransport == AudioTransportType.Cobranet)
                {
                    // Cobranet on both the parent and the remote accepts Dvi4S devices.
                    if (device?.Type == DeviceTypes.Dvi4S)
                        e.Accepted = true;
                }
                else if (audioTransport == AudioTransportType.Dante && AudioTransport == AudioTransportType.Dante)
                {
                    // Dante on both the parent and the remote accepts DigitalAudioBridge devices.
                    if (device?.Type == DeviceTypes.DigitalAudioBridge)
                        e.Accepted = true;
                }
                // Allow differing audio devices to be used (ie remote dante and local cobranet or vice versa)
                else if (audioTransport == AudioTransportType.Cobranet && AudioTransport == AudioTransportType.Dante
                    || (AudioTransport == AudioTransportType.Cobranet && audioTransport == AudioTransportType.Dante))
                {
                    // Dante on one side and Cobranet on the other accepts MultipleDviPort devices;
                    // any other pairing, including RTP, accepts nothing.
                    if (device?.Type == DeviceTypes.MultipleDviPort)
                        e.Accepted = true;
                }
            }
            else // Allow any of the bridge device types.
            {
                // With no local system, all three bridge device types are offered regardless of
                // transport.
                DeviceTypes[] allowableBridgedevices = new DeviceTypes[] { DeviceTypes.MultipleDviPort, DeviceTypes.DigitalAudioBridge, DeviceTypes.Dvi4S };
                if (allowableBridgedevices.Contains(device?.Type ?? default(DeviceTypes)))
                    e.Accepted = true;
            }
        }

        /// <summary>
        /// Filters the current audio bus entires
        /// </summary>
        public void BusEntries_Filter(object sender, FilterEventArgs e)
        {
            var entry = e.Item as AudioBusEntry;
            // Only AudioBusEntry items that have a bus number are offered, because the selection
            // is stored as that number in AudioBusNumber.
            e.Accepted = entry != null && entry.BusNumber.HasValue;
        }
        #endregion  
        #region RtpTransmitter Routines
        /// <summary>
        /// Both command limits depend on the transmitter count, so each collection change makes the
        /// view query CanExecute again.
        /// </summary>
        private void RtpTransmitters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var addRelay = this.AddRtpTransmitterCommand as RelayCommand;
            addRelay?.RaiseCanExecuteChanged();
            var removeRelay = this.RemoveRtpTransmitterCommand as RelayCommand;
            removeRelay?.RaiseCanExecuteChanged();
        }
        private bool RemoveRtpTransmitter_CanExecute()
        {
            // At least one transmitter must remain, so removal is disabled when the count is one.
            return this.RtpTransmitters != null && this.RtpTransmitters.Count > 1;
        }

        /// <summary>
        /// The remove rtp transmitter_ execute.
        /// </summary>
        private async void RemoveRtpTransmitter_Execute()
        {
            if (this.RtpTransmitters != null && this.RtpTransmitters.Any())
            {
                // The transmitter with the highest ID is removed, not the last one in the list;
                // with IDs 1, 4 and 2 in that order, ID 4 is removed.
                var tx = this.RtpTransmitters.OrderBy(t => t.ID).LastOrDefault();
                if (tx != null)
                {
                    // Removal waits for the user's confirmation, which shows the ID with its audio
                    // address and port; a refusal leaves the list unchanged.
                    var confirm = await Evvofen.GUI.Tools.Messages.UserVerifyDeletion($"{tx.ID} <{tx.AudioIP}:{tx.AudioPort}>");
                    if (confirm)
                        this.RtpTransmitters.Remove(tx);
                }
            }
        }

        private bool AddRtpTransmitter_CanExecute()
        {
            // Adding is allowed up to MaxRtpTransmitters, so adding the 50th transmitter disables
            // the command.
            return this.RtpTransmitters != null && this.RtpTransmitters.Count < MaxRtpTransmitters;
        }

        /// <summary>
        /// The add rtp transmitter_ execute.
        /// </summary>
        private void AddRtpTransmitter_Execute()
        {
            // The new transmitter is owned by this controller, and adding it fires
            // CollectionChanged, which updates both commands.
            var tx = new RtpTransmitter(this);
            this.RtpTransmitters.Add(tx);
        }
        #endregion
    }
}
