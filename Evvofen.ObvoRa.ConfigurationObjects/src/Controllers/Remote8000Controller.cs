/*
 * Holds the editable settings of a Remote8000 announcement controller, linking it to a bridge
 * device and an audio bus that are stored only as IDs. BridgeDevice and AudioBus look those IDs up
 * in the parent system's device list and the local system's bus entries, and setting them writes
 * back just the ID. The ID setters raise change notifications for both the ID and its looked-up
 * object, so bound views refresh together. ParseModel and ApplyToModel carry the two IDs to and
 * from a VacsController model after the base class handles its part. BeginEdit, CancelEdit and
 * EndEdit keep a snapshot so an edit can be rolled back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Windows.Data;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Controllers
{
    public class Remote8000Controller : Controller, IRemote8000Controller, IController, IIPv4Device, IEvvofenViewModelBase, IModelParser<VacsController>
    {
        private uint? _audioBusNumber;

        /// <summary>
        /// Snapshot taken by BeginEdit and read by CancelEdit; it is null whenever no edit is in
        /// progress.
        /// </summary>
        private Remote8000Controller _beforeEdit;

        private int? _bridgeDeviceID;

        [Display(Name = "BridgeDevice", Description = "ttEnableDHCPServer", ResourceType = typeof(ApplicationStrings))]
        [ItemLookupField("SystemDeviceList", "DisplayString", CollectionFilter = "BridgeDevices_Filter")]
        [MediumField]
        public IDevice BridgeDevice
        {
            get
            {
                // Without a stored ID there is no lookup; an ID that matches no device also yields
                // null, through FirstOrDefault.
                if (!_bridgeDeviceID.HasValue)
                {
                    return null;
                }
                return base.ParentSystem.DeviceList.FirstOrDefault((IDevice d) => d.ID == _bridgeDeviceID);
            }
            set
            {
                BridgeDeviceID = value?.ID;
            }
        }

        [Display(Name = "AudioBus", ResourceType = typeof(ApplicationStrings))]
        [Required]
        [ItemLookupField("BusEntries", "BusNumber", CollectionFilter = "BusEntries_Filter")]
        [SmallField]
        public IAudioBusEntry AudioBus
        {
            get
            {
                // Matches on AudioBusNumber, so a null number or a null bus list gives null.
                return BusEntries?.FirstOrDefault((IAudioBusEntry n) => n.BusNumber == AudioBusNumber);
            }
            set
            {
                AudioBusNumber = value?.BusNumber;
            }
        }

        [Hidden]
        public AudioTransportType AudioTransport
        {
            get
            {
                return AudioTransportType.AoIP;
            }
            set
            {
            }
        }

        [Hidden]
        protected override AnnouncementControllerType ControllerType => AnnouncementControllerType.Remote8000;

        [Hidden]
        public IEnumerable<IDevice> SystemDeviceList => base.ParentSystem?.DeviceList;

        [Hidden]
        public int? BridgeDeviceID
        {
            get
            {
                return _bridgeDeviceID;
            }
            set
            {
                _bridgeDeviceID = value;
                // Both notifications are raised because BridgeDevice is computed from this ID and
                // holds no state of its own.
                RaisePropertyChanged(() => BridgeDeviceID);
                RaisePropertyChanged(() => BridgeDevice);
            }
        }

        [Hidden]
        public override IEnumerable<string> AllIpAddresses
        {
            get
            {
                // The controller reports exactly one address, the one held by the base class.
                yield return base.IP;
            }
        }

        [Hidden]
        public override IEnumerable<IPAddress> AllTypedIpAddresses
        {
            get
            {
                yield return base.TypedIP;
            }
        }

        [Hidden]
        public uint? AudioBusNumber
        {
            get
            {
                return _audioBusNumber;
            }
            set
            {
                var audioBusNumber = _audioBusNumber;
                var num = value;
                // Nullable inequality: null against 0 gives equal GetValueOrDefault values but
                // different HasValue, so flag is true and the change is applied.
                var flag = !((audioBusNumber.GetValueOrDefault() == num.GetValueOrDefault()) & (audioBusNumber.HasValue == num.HasValue));
                if (flag)
                {
                    _audioBusNumber = value;
                    RaisePropertyChanged(() => AudioBusNumber);
                    RaisePropertyChanged(() => AudioBus);
                }
            }
        }

        [Hidden]
        public IEnumerable<IAudioBusEntry> BusEntries => ParentSystem?.LocalSystem?.BusEntries;

        public Remote8000Controller(IVacs parentSystem)
            : base(parentSystem)
        {
        }

        public override void BeginEdit()
        {
            // Only the first BeginEdit takes a snapshot, so nested calls keep the state from
            // before the outermost edit.
            if (_beforeEdit == null)
            {
                // The memberwise copy holds the two nullable ID values, which are all that
                // CancelEdit reads back.
                _beforeEdit = base.MemberwiseClone() as Remote8000Controller;
            }
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (_beforeEdit != null)
            {
                // Restoring through the setters raises change notifications, so bound views show
                // the rolled-back values.
                BridgeDeviceID = _beforeEdit.BridgeDeviceID;
                AudioBusNumber = _beforeEdit.AudioBusNumber;
            }
            _beforeEdit = null;
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            _beforeEdit = null;
            base.EndEdit();
        }

        public override void ParseModel(VacsController model)
        {
            base.ParseModel(model);
            // The model's AudioBusId maps to AudioBusNumber; ApplyToModel performs the reverse
            // mapping.
            AudioBusNumber = model.AudioBusId;
            BridgeDeviceID = model.BridgeDeviceID;
        }

        public override void ApplyToModel(VacsController model)
        {
            base.ApplyToModel(model);
            model.AudioBusId = AudioBusNumber;
            model.BridgeDeviceID = BridgeDeviceID;
        }

        public void BridgeDevices_Filter(object sender, FilterEventArgs e)
        {
            var device = e.Item as Device;
            // Items that are not a Device become null and fail the comparison, so only Remote8000
            // devices are offered as bridges.
            e.Accepted = device?.Type == DeviceTypes.Remote8000;
        }

        public void BusEntries_Filter(object sender, FilterEventArgs e)
        {
            var audioBusEntry = e.Item as AudioBusEntry;
            // Items that are not an AudioBusEntry give null here and are rejected.
            e.Accepted = audioBusEntry?.BusNumber != null;
        }
    }
}
