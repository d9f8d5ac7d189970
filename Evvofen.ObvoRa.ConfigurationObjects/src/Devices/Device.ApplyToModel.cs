/*
 * Copies the state of a device view model onto a device model object in a single pass. Plain
 * values are assigned directly. Child collections are rebuilt as new model lists, with each child
 * writing itself into a fresh model instance through its own ApplyToModel. Sub-units and the
 * top-level network block are then shaped according to the device type. The method also reads
 * ParentSystem, both to resolve the background-music bundle and, in the OutboundProxy property, to
 * find the SIP outbound proxy.
 */
using System;
using System.Collections.Generic;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Ip = Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices.DeviceValidator;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device
    {

    /// <summary>
		/// Transfers the data in this view model to the model object.
		/// </summary>
		/// <param name="m">The model object to update.</param>
		public void ApplyToModel(Model.Devices.Device m)
		{
            m.Model					= Model;
			// A null view-model collection leaves the model's existing list untouched, and a
			// non-null one replaces it. Every feed is copied, sorted by its device index.
			if (AudioFeeds != null)	{ m.AudioFeeds					= new List<Model.AudioFeed>();						foreach (var o in AudioFeeds.OrderBy(f => f.DeviceIndex))	{ var m1 = new Model.AudioFeed();		o.ApplyToModel(m1); m.AudioFeeds.Add(m1);					} }
			m.AccessCode					= AccessCode;
			// Amp slots are copied in the view model's own order, without the sorting applied to
			// audio feeds.
			if (AmpSlots != null)	{ m.AmpSlots						= new List<Model.AmpSlot>();						foreach (var o in AmpSlots)	{ var m1 = new Model.AmpSlot();		o.ApplyToModel(m1); m.AmpSlots.Add(m1);					} }
			m.BackupAmpInstalled			= BackupAmpInstalled;
			m.BackupDnaDeviceID				= BackupDnaDeviceID;
			m.BackupDnaIPAddress			= BackupDnaIPAddress;
			m.BasDeviceID					= BasDeviceID;
			m.BasIPAddress					= BasIPAddress;
			m.BGMDeviceID					= BGMDeviceID;
            
            // If BGMDevice is null or not a Device, the model's BGMBundle is left exactly as it
            // was.
            var bgmDevice = BGMDevice as Device;
            if (bgmDevice != null)
            {
                // For a BGM device whose OwnerDeviceID is -1, the code uses the first BGMContainer
                // device in the local system's device list. When LocalSystem is null or has no
                // such device, bgmDevice becomes null and a null bundle is written.
                if (bgmDevice.OwnerDeviceID == -1)
                {
                    bgmDevice = ParentSystem.LocalSystem?.DeviceList.FirstOrDefault(d => d.Type == DeviceTypes.BGMContainer) as Device;
                }
                // The bundle comes from the transmitter with ID 0. If no such transmitter exists,
                // null overwrites whatever bundle the model held.
                m.BGMBundle                 = bgmDevice?.Transmitters?.FirstOrDefault(t => t.ID == 0)?.Bundle;
            }

			m.BitDepth						= BitDepth;
			m.Bus							= Bus;
			
			m.BusManagerIP					= BusManagerIP;
            if (ButtonActions != null)	{ m.ButtonActions					= new List<Model.IntercomButtonAction>();			foreach (var o in ButtonActions)	{ var m1 = new Model.IntercomButtonAction();		o.ApplyToModel(m1); m.ButtonActions.Add(m1);				} }
			// The model's button template ID is fed from the view model's MicTemplateID.
			m.ButtonTemplateID				= MicTemplateID;
			// Only the IP address of each co-controller is carried over, in list order.
			if (CoControllers != null)	m.CoControllerIPs				= CoControllers.Select(c => c.IpAddress).ToList();						
			m.Codec							= Codec;
			m.CommandPort					= CommandPort;
			m.ControllerIP					= ControllerIP;
			m.ControllerWCFPort				= ControllerWCFPort;
			m.Description					= Description;
			m.DefaultChannelLevel			= DefaultChannelLevel;
			m.DeviceHandle					= DeviceHandle;
			m.DeviceName					= DeviceName;
			m.DialoutRingingTimeoutSeconds	= DialoutRingingTimeoutSeconds;
			m.DialoutUserInactivityTimeoutSeconds = DialoutUserInactivityTimeoutSeconds;
			m.Disabled						= Disabled;
			m.EmergencyPagingBundle			= EmergencyPagingBundle;
			m.EmergencyPagingButtonNumber	= EmergencyPagingButtonNumber;
			m.EmergencyPagingEnabled		= EmergencyPagingEnabled;
			m.EmergencyPagingEntryCode		= EmergencyPagingEntryCode;
			m.EnhancedVisualPagingEndpoint	= EnhancedVisualPagingEndpoint;
			if (Ext8000Zones != null)	{ m.External8000Zones				= new List<Model.External8000Zone>();				foreach (var o in Ext8000Zones)	{ var m1 = new Model.External8000Zone();		o.ApplyToModel(m1); m.External8000Zones.Add(m1);			} }
			m.ExternalSource				= ExternalSource;
			m.ExternalSourceBus				= ExternalSourceBus;
			m.ExternalSourceID				= ExternalSourceID;
			m.FirstBGMInput					= FirstBGMInput;
			m.FrameNumber					= FrameNumber;
			m.ExternalPointsConfiguration	= ExternalPointsConfiguration;
			// Unlike most collections here, an empty LogicInputs collection also leaves the
			// model's list untouched. Removing every input in the view model therefore does not
			// clear them on the model.
			if (LogicInputs != null && LogicInputs.Any()) { m.LogicInputs = new List<Model.Devices.LogicInput>(); foreach (var o in LogicInputs)	{ var m1 = new Model.Devices.LogicInput(); o.ApplyToModel(m1); m.LogicInputs.Add(m1); } }
			// An existing NetworkInformation object is updated in place rather than replaced. The
			// Vihara, HittiteDante and AemCompact20 branches below set Network back to null after
			// all.
			if (m.Network == null) m.Network = new Model.Devices.NetworkInformation();
            m.Network.Gateway				= Gateway;
			m.Network.SubnetMask			= Netmask;
			m.Network.IpAddress				= IP;
			m.Network.IsDynamicIp			= IsDynamicIP;
			m.Network.MacAddress			= MACAddress;
			m.HasExpansion					= HasExpansion;
			m.ID							= ID;
			m.InputOutputChannel			= InputOutputChannel;
			m.InputTransmitter				= InputTransmitter;
			m.IntercomAnnouncementClassID	= IntercomAnnouncementClassID;
			m.IntercomChimeID				= IntercomChimeID;
			m.IntercomRequestAcknowledgementToneID = IntercomRequestAcknowledgementToneID;
			m.IntercomRequestPromptID		= IntercomRequestPromptID;
			m.IntercomToneID				= IntercomToneID;
			m.Is1200						= Is1200;
			m.IsOutputDevice				= IsOutputDevice;
			m.IsBGMSource					= IsBGMSource;

			m.Language						= Language;
            if (LevelsDictionary != null)
            {
                m.LevelsDictionary = new Dictionary<string, Model.Level>();
                // Each level is converted into a new Model.Level and stored under the same key, so
                // the model dictionary mirrors the view model's keys.
                foreach (var key in LevelsDictionary.Keys.ToList())
                {
                    var l = LevelsDictionary[key];
                    var ml = new Model.Level();
                    l.ApplyToModel(ml);
                    m.LevelsDictionary.Add(key, ml);
                }
            }
			m.LocalReceivePort				= LocalReceivePort;
			m.LocalSipIpAddress				= LocalSipIpAddress;
			m.Location						= Location;
			m.LockEnabled					= LockEnabled;
			m.LoginTimeout					= LoginTimeout;
			m.Model							= Model;
			m.MasterDeviceID				= MasterDeviceID;
			m.MicLocal1ID					= MicLocal1ID;
			m.MicLocal2ID					= MicLocal2ID;
			m.MicLocal3ID					= MicLocal3ID;
			m.MicLocal4ID					= MicLocal4ID;            
            
            // micNumbers
            var nums = new List<int>();
            // Mic slots 1 to 24 are read by their 1-based number, and an empty slot is stored as
            // 0. Trailing zeros are then trimmed. For example, slots 1 and 3 holding 5 and 7 give
            // [5, 0, 7]. If every slot is empty, the list ends up empty and MicNumbers is left
            // unchanged.
            for (int i = 0; i < 24; i++)
            {
                var n = GetMicNumber(i + 1);
                nums.Add(n ?? 0);
            }
            while(nums.Any() && nums.Last() == 0) nums.RemoveAt(nums.Count - 1);
            if (nums.Any()) m.MicNumbers = nums;

            m.MonitorEnabled				= MonitorEnabled;
			m.MulticastGroup				= MulticastGroup;
			m.NumChannels					= NumChannels;
			m.NodeID						= NodeID;
			m.NodeIDOffset					= NodeIDOffset;
			if (NoiseSensorGroups != null)	{ m.NoiseSensorGroups				= new List<Model.NoiseSensorGroup>();				foreach (var o in NoiseSensorGroups)	{ var m1 = new Model.NoiseSensorGroup();		o.ApplyToModel(m1); m.NoiseSensorGroups.Add(m1);			} }
			m.NonEvvofenDdc						= NonEvvofenDdc;
			m.NumChannels					= NumChannels;
			m.OwnerDeviceID					= OwnerDeviceID;
			m.PushTakes						= PushTakes;
			m.PDRPBus						= PDRPBus;
			m.PhoneEchoCancellationTimeMS	= PhoneEchoCancellationTimeMS;
			m.PhoneMenuRepeatCount			= PhoneMenuRepeatCount;
			m.PhoneNoiseFloorLevel			= PhoneNoiseFloorLevel;
			m.PollRate						= PollRate;
			m.PullUpResistor				= PullUpResistor;
			m.RTPMode						= RTPMode;
			if (Receivers != null)	{ m.Receivers				= new List<Model.Receiver>();				foreach (var o in Receivers)	{ var m1 = new Model.Receiver();		o.ApplyToModel(m1); m.Receivers.Add(m1);					} }
			m.RecordZone					= RecordZone;
			m.RemoteReceivePort				= RemoteReceivePort;
			m.ReportPort					= ReportPort;
			m.SystemNumber					= SystemNumber;
			m.SampleRate					= SampleRate;
            m.SidekickType1                 = SidekickType1;
            m.SidekickType2                 = SidekickType2;
            m.SidekickType3                 = SidekickType3;
            if (SIPExtensions != null)	{ m.SipExtensions					= new List<Model.SipExtension>();					foreach (var o in SIPExtensions){ var m1 = new Model.SipExtension();		o.ApplyToModel(m1); m.SipExtensions.Add(m1);				} }
			m.SoundCardIP					= SoundCardIP;
			m.Start							= Start;
			m.SubUnit						= SubUnit;
			m.SupervisionDetails			= SupervisionDetails;
			m.SupervisionMethod				= SupervisionMethod;
			m.Type							= Type;
			m.TTSEnabled					= TTSEnabled;
			m.TestMicCapsule				= TestMicCapsule;
			m.TimeSlice						= TimeSlice;
			m.Total							= Total;
            // The transmitters are materialised once so that the check and the sorted loop see the
            // same items. A null or empty collection leaves the model's list as it was.
            // Transmitters are copied in ascending ID order.
            var tx = Transmitters?.ToList();
			if (tx?.Any() ?? false)	{ m.Transmitters					= new List<Model.Transmitter>();					foreach (var o in tx.OrderBy(t => t.ID))			{ var m1 = new Model.Transmitter();	o.ApplyToModel(m1); m.Transmitters.Add(m1);				} }
            // A Vihara device is described by four address-only sub-units in a fixed order: local,
            // global, backup local and backup global CobraNet IPs. Its top-level Network is
            // nulled, discarding the address fields written above.
            if (Type == DeviceTypes.Vihara)
            {
                m.SubUnits = new List<Model.Devices.SubUnit>
                {
                    new Model.Devices.SubUnit{ Network = new Model.Devices.NetworkInformation{ IpAddress = LocalCobraNetIP } },
                    new Model.Devices.SubUnit{ Network = new Model.Devices.NetworkInformation{ IpAddress = GlobalCobraNetIP } },
                    new Model.Devices.SubUnit{ Network = new Model.Devices.NetworkInformation{ IpAddress = BackupLocalCobraNetIP } },
                    new Model.Devices.SubUnit{ Network = new Model.Devices.NetworkInformation{ IpAddress = BackupGlobalCobraNetIP } },
                };
                m.Network = null;
            } 
            else if (Type == DeviceTypes.HittiteDante)
            {
                // A HittiteDante device starts with its primary and backup CobraNet sub-units. The
                // first Dante module is inserted between them at index 1, giving [cobranet, dante
                // 1, backup cobranet]. A second module is appended as a fourth entry. Any modules
                // beyond the second are not copied.
                var list = new List<Model.Devices.SubUnit>
                {
                    new Model.Devices.SubUnit{ Network = new Model.Devices.NetworkInformation{ IpAddress = CobraNetIP }, SubUnitType = "cobranet" },
                    new Model.Devices.SubUnit{ Network = new Model.Devices.NetworkInformation{ IpAddress = BackupCobranetIP }, SubUnitType = "cobranet" },
                };
                
                if (DanteModules?.Any() ?? false)
                {
                    var m1 = new Model.Devices.SubUnit();
                    DanteModules[0].ApplyToModel(m1);
                    list.Insert(1, m1);
                    
                    if (DanteModules.Count > 1)
                    {
                        m1 = new Model.Devices.SubUnit();
                        DanteModules[1].ApplyToModel(m1);
                        // The same SubUnit instance is placed both in BackupSubUnits and at the
                        // end of SubUnits. A non-empty BackupDanteModules collection further down
                        // replaces this backup list.
                        m.BackupSubUnits = new List<Model.Devices.SubUnit>() { m1 };
                        list.Add(m1);
                    }
                }

                m.SubUnits = list;
                m.Network = null;
                
            } 
            else if (Type == DeviceTypes.AemCompact20)
            {
                var list = new List<Model.Devices.SubUnit>();
                // Every Dante module becomes a sub-unit, in list order, and the device keeps no
                // top-level Network.
                foreach (var o in DanteModules)
                {
                    var m1 = new Model.Devices.SubUnit();
                    o.ApplyToModel(m1);
                    list.Add(m1);
                }
                m.SubUnits = list;
                m.Network = null;
            }
            else
            {
                // Other device types keep their Network. Their sub-units come from the Dante
                // modules when there are any. Otherwise they come from the extra IP addresses:
                // with ipAddresses [A, B, C], the sub-units hold only B and C. With neither,
                // SubUnits is left unchanged.
                if (DanteModules?.Any() ?? false)
                {
                    var list = new List<Model.Devices.SubUnit>();
                    foreach (var o in DanteModules)
                    {
                        var m1 = new Model.Devices.SubUnit();
                        o.ApplyToModel(m1);
                        list.Add(m1);
                    }
                    m.SubUnits = list;
                }
                else if (ipAddresses.Count > 1)
                {
                    m.SubUnits = ipAddresses.Skip(1).Select(i => new Model.Devices.SubUnit() { Network = new Model.Devices.NetworkInformation() { IpAddress = i } }).ToList();
                }
            }

            // This step runs for every device type after the type-specific branches. When there
            // are backup Dante modules, it overrides any BackupSubUnits assigned above.
            if (BackupDanteModules?.Any() ?? false)
            {
                var list = new List<Model.Devices.SubUnit>();
                foreach (var o in BackupDanteModules)
                {
                    var m1 = new Model.Devices.SubUnit();
                    o.ApplyToModel(m1);
                    list.Add(m1);
                }
                m.BackupSubUnits = list;
            }
            m.UserGroupID					= UserGroupID;
			m.Version						= Version;
			if (VisScreens != null)	{ m.VisScreens					= new List<Model.VisScreen>();						foreach (var o in VisScreens)	{ var m1 = new Model.VisScreen();		o.ApplyToModel(m1); m.VisScreens.Add(m1);					} }
			if (Voices != null)	{ m.Voices						= new List<Model.TtsVoice>();						foreach (var o in Voices)	{ var m1 = new Model.TtsVoice();		o.ApplyToModel(m1); m.Voices.Add(m1);						} }
			m.WCFPort						= WCFPort;
			if (Zones != null)	{ m.Zones									= new List<Model.Zone>();							foreach (var o in Zones)	{ var m1 = new Model.Zone();			o.ApplyToModel(m1); m.Zones.Add(m1);						} }
        }

        /// <summary>
        /// The property yields the parent system's SIP outbound proxy only for CobraStream devices.
        /// It is null for every other type, or when the parent system or its SIP configuration is
        /// missing.
        /// </summary>
        public IpLocation OutboundProxy => Type == DeviceTypes.CobraStream ? ParentSystem?.SipConfiguration?.OutboundProxy : null;
    }
}
