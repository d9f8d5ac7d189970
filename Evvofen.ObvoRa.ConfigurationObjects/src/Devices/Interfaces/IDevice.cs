/*
 * Sets out the contract for a device view model: its identity and handles, network addresses,
 * owner, master and backup device links, mic numbering, Dante and CobraNet settings, and its
 * actions. It builds on IIPv4Device and the view-model base, and as an IModelParser it is tied to
 * the model-layer Device type. It also includes members that merge one device into another and
 * recalculate zone state.
 */
using System;
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;

using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IDevice : IIPv4Device, IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.Devices.Device>
    {
        /// <summary>
        /// The owning system, used by implementations to reach shared lists such as templates and
        /// transmitters.
        /// </summary>
        IVacs ParentSystem { get; set; }

        int ID { get; set; }

        ushort? DeviceHandle { get; }

        int SystemNumber { get; }

        int? MicNumber { get; set; }

        /// <summary>
        /// Indexed forms of MicNumber, for devices with more than one mic number; the setter
        /// accepts null for a slot.
        /// </summary>
        int? GetMicNumber(int index);

        void SetMicNumber(int index, int? micNumber);

        /// <summary>
        /// Checks by mic number rather than by index, so it answers whether any slot holds that
        /// number.
        /// </summary>
        bool HasMicNumber(int micNumber);

        string MicDescription { get; }


        string MACAddress { get; set; }

        DeviceTypes? Type { get; set; }

        /// <summary>
        /// Devices reached from this one, returned as a read-only sequence.
        /// </summary>
        IEnumerable<IDevice> DeviceList { get; }

        IDevice OwnerDevice { get; set; }

        IList<INoiseSensorGroup> NoiseSensorGroups { get; set; }

        bool? IsOutputDevice { get; }

        bool? MonitorEnabled { get; set; }

        bool IsDigitalMicStation { get; }

        bool IsLogicDevice { get; }

        IEnumerable<string> IPAddresses { get; set; }

        int? OwnerDeviceID { get; }

        bool IsOnline { get; }

        bool? Is1200 { get; set; }

        bool IsTitanBridgeDevice { get; }

        bool IsIpSpeaker { get; }

        int? FrameNumber { get; set; }

        int? Start { get; set; }

        int? Total { get; set; }

        IList<IIntercomButtonAction> ButtonActions { get; set; }

		IDevice MasterDevice { get; }
        int? BasDeviceID { get; set; }
        IDevice BasDevice { get; set; }
        IDevice BackupDnaDevice { get; set; }
        int? BGMDeviceID { get; set; }
        int? NumChannels { get; set; }
        IAudioSourceDevice BGMDevice { get; set; }
		IEnumerable<VACSAction> EffectiveActions { get; }
		string IP { get; set; }
        int? NodeIDOffset { get; set; }
		int? NodeID { get; set; }

        bool IsTitanPowerAmpUnit { get; }

        bool IsTitanDsp { get; }

        bool IsDnaAmp { get; }

        bool IsOutboxDerivative { get; }

        int? PhoneMenuRepeatCount { get; set; }

        int? PhoneNoiseFloorLevel { get; set; }

        int? PhoneEchoCancellationTimeMS { get; set; }

        IVacsTake IntercomRequestPrompt { get; set; }

        float? DialoutUserInactivityTimeoutSeconds { get; set; }

        float? DialoutRingingTimeoutSeconds { get; set; }
        int? AccessCode { get; set; }
        /// <summary>
        /// The return type is nullable, so callers must handle the case where no node ID is
        /// available.
        /// </summary>
        int? NextNodeID();
        bool Disabled { get; set; }

        string Version { get; set; }

        bool HasDefaultActions { get;  }

        string LocalCobraNetIP { get; set; }

        string BackupLocalCobraNetIP { get; set; }
        string DeviceName { get; set; }
        int? IntercomAnnouncementClassID { get; set; }
        int? IntercomRequestAcknowledgementToneID { get; set; }
        int? MasterDeviceID { get; set; }
        string Description { get; set; }
        string Location { get; set; }
        IUserGroup UserGroup { get; set; }
        string Model { get; set; }
        SidekickType? SidekickType1 { get; set; }
        SidekickType? SidekickType2 { get; set; }
        SidekickType? SidekickType3 { get; set; }
	    IList<IDanteModule> DanteModules { get; set; }
	    IList<IDanteModule> BackupDanteModules { get; }
	    string BackupCobranetIP { get; set; }
	    string CobraNetIP { get; set; }

        /// <summary>
        /// Takes its values from another device in the same interface, so the two devices need not
        /// share a concrete type.
        /// </summary>
        void MergeFrom(IDevice newDevice);
        void InvalidateZones();

        /// <summary>
        /// Read-only sequence of mic numbers, alongside the indexed getter and setter above.
        /// </summary>
        IEnumerable<int> MicList { get; }
    }
}
