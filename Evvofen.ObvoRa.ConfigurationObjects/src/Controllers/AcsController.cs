/*
 * Configuration object for an ACS-type announcement controller owned by a parent IVacs system,
 * holding a system number, a backup IP address, a remote transmitter index, an audio transport and
 * an optional bridge device referenced by ID. Setters raise change notifications, and the
 * attributes drive validation and UI layout. ParseModel loads a VacsController model and
 * ApplyToModel writes back to one, each after the base class handles its own fields. BeginEdit
 * snapshots the object, CancelEdit restores the five ACS fields from that snapshot, and EndEdit
 * discards it.
 */
using System.Net;
using System.Linq;
using Evvofen.GUI.Tools;
using System.Windows.Data;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using System.Collections;
using System;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using System.ComponentModel;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Controllers
{
    public class AcsController : Controller, IAcsController, IModelParser<Model.VacsController>, 
    IEditableObject
    {
        #region Private members

        private AudioTransportType _audioTransport;
        private string _backupIpAddress;
        /// <summary>
        /// Snapshot taken by BeginEdit; null whenever no edit is in progress.
        /// </summary>
        AcsController _beforeEdit;

        #endregion

        #region Constructors

        public AcsController(IVacs parentSystem) : base(parentSystem)
        {
            // Set through the property, so a change notification is raised during construction.
            AudioTransport = AudioTransportType.DAC; //Default value.
        }

        #endregion

        #region Public Properties

        [Hidden]
        public bool IgnoreUniquenessCheck
        {
            // Referenced by IgnoreMemberPath on SystemNumber, so the uniqueness rule is skipped
            // when the parent system does not require unique system numbers.
            get { return !ParentSystem.RequireSystemNumberUniqueness; }
        }

        /// <summary>
        /// Only the ID is stored; BridgeDevice resolves it against the parent's device list on
        /// every read.
        /// </summary>
        private int? _bridgeDeviceId;

        private int _systemNumber;
        /// <summary>
        /// Controller system ID. System ID's are used for calling activation and other calls.
        /// </summary>
        [UniqueInOwner("ParentSystem", new []{"Controllers"}, IgnoreMemberPath = "IgnoreUniquenessCheck")]
        [System.ComponentModel.DataAnnotations.Range(1, 32)]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "SystemNumber", Description = "ttSystemNumber")]
        [SmallField]
        [Required]
        public int SystemNumber
        {
            get
            {
                // An unset backing value of 0 is read as 1 and stored, without a notification, so
                // reads never return 0, which is below the 1..32 range.
                if (_systemNumber == 0)
                    _systemNumber = 1;
                return _systemNumber;
            }
            set
            {
                _systemNumber = value;
                RaisePropertyChanged(() => SystemNumber);
            }
        }

        /// <summary>
        /// Second IP Address
        /// </summary>
        [IpAddress]
        [MediumField]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "BackupIPAddress")]
        public string BackupIPAddress
        {
            get { return _backupIpAddress; }
            set
            {
                _backupIpAddress = value;
                RaisePropertyChanged(() => BackupIPAddress);
            }
        }


        [Hidden]
        public IPAddress TypedBackupIPAddress
        {
            get
            {
                try
                {
                    // Parse throws on null or malformed text, and the catch-all turns any failure
                    // into null, e.g. a null BackupIPAddress gives null.
                    return IPAddress.Parse(BackupIPAddress);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Starts at 1, the lower bound of its range, so a new controller is valid without input.
        /// </summary>
        private int _remoteTx = 1;

        /// <summary>
        /// Remote transmitter'ın kaçıncı kontrolör olduğu
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(1, 32)]
        [SmallField]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "RemoteTx", Description = "ttRemoteTx")]
        [Required]
        public int RemoteTx
        {
            get
            {
                return _remoteTx;
            }
            set
            {
                _remoteTx = value;
                RaisePropertyChanged(() => RemoteTx);
            }
        }

        [Hidden]
        public IEnumerable<AudioTransportType> AvailableAudioTransportTypes
        {
            get
            {
                // Only these two transports are offered to the AudioTransport lookup.
                yield return AudioTransportType.DAC;
                yield return AudioTransportType.COBRANET;
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "AudioTransport", Description = "ttAudioTransport")]
        [MediumField]
        [ItemLookupField("AvailableAudioTransportTypes")]
        public AudioTransportType AudioTransport
        {
            get { return _audioTransport; }
            set
            {
                _audioTransport = value;
                RaisePropertyChanged(() => AudioTransport);
            }
        }

        [Hidden]
        public IEnumerable<IDevice> SystemDeviceList
        {
            get
            {
                // Null when the controller has no parent system.
                return ParentSystem == null ? null : ParentSystem.DeviceList;
            }
        }

        [Hidden]
        public Int32? BridgeDeviceID
        {
            get { return _bridgeDeviceId; }
            set
            {
                _bridgeDeviceId = value;
                RaisePropertyChanged(() => BridgeDeviceID);
                // BridgeDevice is computed from the ID, so it is notified too and bound views
                // refresh.
                RaisePropertyChanged(() => BridgeDevice);
            }
        }

        [Display(ResourceType = typeof (ApplicationStrings), Name = "BridgeDevice", Description = "ttEnableDHCPServer")]
        [ItemLookupField("SystemDeviceList", "DisplayString", CollectionFilter = "BridgeDevices_Filter")]
        [MediumField]
        public IDevice BridgeDevice
        {
            get
            {
                if (_bridgeDeviceId == null)
                    return null;

                // Returns null if no device in the list has the stored ID; the ID itself is kept.
                return ParentSystem.DeviceList.FirstOrDefault(d => d.ID == _bridgeDeviceId);
            }
            set {
                if (value == null)
                {
                    // Clearing the device clears the ID, which also raises both notifications.
                    BridgeDeviceID = null;
                }
                else
                {
                    BridgeDeviceID = value.ID;
                }
            }
        }

        public void BridgeDevices_Filter(Object sender, FilterEventArgs e)
        {
            var bd = e.Item as Device;
            // CollectionFilter for the BridgeDevice lookup: accepts only Device instances whose
            // type is Bridge, so other IDevice implementations are rejected.
            e.Accepted = bd != null && bd.Type == DeviceTypes.Bridge;
        }
        #endregion

        #region IIPv4Device Implementation

        /// <summary>
        /// Geçerli cihazın, tüm IP adresleri (IP1, IP2 vb)
        /// </summary>
        [Hidden]
        public override IEnumerable<string> AllIpAddresses
        {
            get
            {
                // Yields both values as stored, including a null or empty backup address, so
                // consumers always see two items.
                yield return IP;
                yield return BackupIPAddress;
            }
        }
        /// <summary>
        /// Geçerli cihazın, tüm IP adresleri (IP1, IP2 vb)
        /// </summary>
        [Hidden]
        public override IEnumerable<IPAddress> AllTypedIpAddresses
        {
            get
            {
                // Either item is null when its text does not parse.
                yield return TypedIP;
                yield return TypedBackupIPAddress;
            }
        }

        #endregion

        #region Overrides

        [Hidden]
        protected override AnnouncementControllerType ControllerType
        {
            get { return AnnouncementControllerType.Acs; }
        }
        #endregion

        #region IModelParser<VacsController> Members

        public override void ApplyToModel(Model.VacsController model)
        {
            // Base fields go first, then the ACS fields; the backup address is stored in the
            // model's IP2.
            base.ApplyToModel(model);
            model.AudioTransport = AudioTransport;
            model.IP2 = BackupIPAddress;
            model.BridgeDeviceID = BridgeDeviceID;
            model.RemoteTx = RemoteTx;
            model.SystemNumber = SystemNumber;
        }

        public override void ParseModel(Model.VacsController model)
        {
            base.ParseModel(model);
            AudioTransport = model.AudioTransport;
            BackupIPAddress = model.IP2;
            BridgeDeviceID = model.BridgeDeviceID;
            // RemoteTx is optional in the model; when absent, the current value (1 by default) is
            // kept.
            if(model.RemoteTx.HasValue)
                RemoteTx = model.RemoteTx.Value;
            // A 0 from the model is stored as is, and the getter later reports it as 1.
            SystemNumber = model.SystemNumber;
        }

        public override void BeginEdit()
        {
            if(_beforeEdit == null)
            {
                // Only the first BeginEdit takes a snapshot, so repeated calls keep the state from
                // before the first one. MemberwiseClone is a shallow copy.
                _beforeEdit = this.MemberwiseClone() as AcsController;
            }
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if(_beforeEdit != null)
            {
                // Only these five ACS fields are restored here; base.CancelEdit handles the
                // inherited ones. Each assignment raises its own change notification.
                AudioTransport = _beforeEdit.AudioTransport;
                BackupIPAddress = _beforeEdit.BackupIPAddress;
                BridgeDeviceID = _beforeEdit.BridgeDeviceID;
                RemoteTx = _beforeEdit.RemoteTx;
                SystemNumber = _beforeEdit.SystemNumber;
            }
            // Cleared even when nothing was restored, so the next BeginEdit takes a fresh
            // snapshot.
            _beforeEdit = null;
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            // Dropping the snapshot keeps the edited values and lets a later BeginEdit snapshot
            // again.
            _beforeEdit = null;
            base.EndEdit();
        }

        #endregion
    }
}
