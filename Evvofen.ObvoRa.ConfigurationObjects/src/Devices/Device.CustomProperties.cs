/*
 * Supplies the extra settings of the configuration tool's device view model, most of them valid
 * only for certain device types. Getters check Type and read null for types a setting does not
 * apply to. Some getters write a default into the backing field on first read, and the value then
 * stays stored. Setters store the value and raise a change notification. TouchMicTemplate looks up
 * the parent system's template list by MicTemplateID and caches the result. MaxZones maps each
 * device type to the number of zones it can be assigned to.
 */
using System;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices {
  /// <summary>
  /// GUI 'Device' object from the new Config Tool. This object mirrors the
  /// Evvofen.ObvoRa.Model.Devices.Device object. This object is best used
  /// when the new Config Tool is paired with the legacy VACS File Format.
  /// </summary>
  public partial class Device: EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IAudioZoneOwner, IAmpSlotOwner, IDanteModuleOwner,
      ICobranetReceiverOwner, ICobranetTransmitterOwner, IVisScreenOwner, ISipExtensionOwner, ILevelOwner, IActionOwner,
      ILogicInputOwner, IAudioSourceDevice, IDevice, IIPv4Device {
    #region Properties

    #region Custom Get Only Properties
    /// <summary>
    /// Resolves the template from MicTemplateID rather than holding the object itself, so the
    /// template is always found again through ParentSystem.
    /// </summary>
    public ITouchMicTemplate TouchMicTemplate {
      get {
        // With no ID the getter returns null before it checks the cache, so a cached template is
        // never returned once the ID is cleared.
        if (this.MicTemplateID == null)
          return null;
        // A cached result, including a cached null, is returned without searching
        // ParentSystem.TouchMicTemplates again.
        if (this.HasCachedValue(() => this.TouchMicTemplate))
          return this.GetCachedValue(() => this.TouchMicTemplate);
        // Only TouchMic and TouchPad devices search for a template with a matching ID; other
        // types, or a missing ParentSystem or template list, give null.
        var template = (this.Type == DeviceTypes.TouchMic || this.Type == DeviceTypes.TouchPad)
            ? this.ParentSystem?.TouchMicTemplates?.FirstOrDefault(t => t.ID == this.MicTemplateID)
            : null;
        // The null outcome is cached as well, so a non-touch device or an unmatched ID does not
        // repeat the search on later reads.
        this.SetCachedValue(() => this.TouchMicTemplate, template);
        return template;
      }
      set {
        // Only the ID is stored; assigning null clears MicTemplateID, and the getter then returns
        // null at once.
        this.MicTemplateID = value?.ID;
      }
    }

    /// <summary>Shortcut to look up assigned multicast group of the memeber associate RTP transmitter.</summary>
    public string MulticastGroup => this.IsIpSpeaker ? this.ParentSystem?.LocalSystem?.RtpTransmitters?.FirstOrDefault()?.AudioIP : null;

    /// <summary>Which subunit should this device use.</summary>
    public int? SubUnit {
      get {
        // For Titan power amp, bridge or DSP devices, an unset sub-unit becomes 1 on first read
        // and is kept; for example, a new Titan DSP reads 1.
        if (this.IsTitanPowerAmpUnit || this.IsTitanBridgeDevice || this.IsTitanDsp)
          return this.subUnit ?? (this.subUnit = 1);
        // Other device types read null, but any value already stored stays in the field.
        return null;
      }
      set {
        this.subUnit = value;
        // Change notifications are raised for FrameNumber and DeviceHandle rather than for SubUnit
        // itself.
        this.RaisePropertyChanged(() => this.FrameNumber);
        this.RaisePropertyChanged(() => this.DeviceHandle);
      }
    }
    #endregion

    #region بسم الله My Custom Properties ماشاء الله

    /// <summary>Default channel level to use by this nugget.</summary>
    public int? DefaultChannelLevel {
      get {
        return this.defaultChannelLevel;
      }
      set {
        this.defaultChannelLevel = value;
        this.RaisePropertyChanged(() => this.DefaultChannelLevel);
      }
    }

    /// <summary>Should the device opt for the enhanced ddc - not the condensed one.</summary>
    public bool? NonEvvofenDdc {
      get {
        // For ADIPS_DDC an unset value reads false but, unlike the other defaults here, is not
        // written back; all other types read null.
        return this.Type == DeviceTypes.ADIPS_DDC ? this.nonEvvofenDdc ?? false : (bool?)null;
      }
      set {
        this.nonEvvofenDdc = value;
        this.RaisePropertyChanged(() => this.NonEvvofenDdc);
      }
    }

    /// <summary>The address that tracks the audio stream feeding the enhanced visual paging condensed device.</summary>
    public string EnhancedVisualPagingEndpoint {
      get {
        // The stored endpoint is hidden rather than cleared for types other than ADIPS_DDC, so it
        // reappears if Type changes back.
        return this.Type == DeviceTypes.ADIPS_DDC ? this.enhancedVisualPagingEndpoint : null;
      }
      set {
        this.enhancedVisualPagingEndpoint = value;
        this.RaisePropertyChanged(() => this.EnhancedVisualPagingEndpoint);
      }
    }

    /// <summary>Index of cached user group in ParentSystem.VacsUserGroups.</summary>
    public int? UserGroupID {
      get {
        return this.userGroupID;
      }
      set {
        this.userGroupID = value;
        this.RaisePropertyChanged(() => this.UserGroupID);
        // UserGroup is also notified, so bindings on the group object re-read it when the ID
        // changes.
        this.RaisePropertyChanged(() => this.UserGroup);
      }
    }

    /// <summary>The WCF port this device will talk over.</summary>
    public uint? WCFPort {
      get {
        if (this.Type != DeviceTypes.VECTOR_DDC)
          return null;
        // Only VECTOR_DDC devices have a port; an unset value becomes 80 on first read and stays
        // stored.
        return this.wcfPort ?? (this.wcfPort = 80);
      }
      set {
        this.wcfPort = value;
        this.RaisePropertyChanged(() => this.WCFPort);
      }
    }

    /// <summary>The WCF port controller is listening on.</summary>
    public uint? ControllerWCFPort => this.Type == DeviceTypes.VECTOR_DDC ? this.ParentSystem?.LocalSystem?.WCFPort : null;

    /// <summary>Read/Write Field Set For Link Settings.</summary>
    public int? LoginTimeout {
      get {
        // Applies to ADIPS, TouchMic and TouchPad; it has no default, so these types can still
        // read null.
        return (this.Type == DeviceTypes.ADIPS || this.Type == DeviceTypes.TouchMic || this.Type == DeviceTypes.TouchPad)
            ? this.loginTimeout
            : null;
      }
      set {
        // The test is against the raw field, not the type-gated getter, so a value set while the
        // type does not apply is still stored and notified.
        if (this.loginTimeout != value) {
          this.loginTimeout = value;
          this.RaisePropertyChanged(() => this.LoginTimeout);
        }
      }
    }

    /// <summary>Read/Write Field Set For Lock Settings.</summary>
    public bool? LockEnabled {
      get {
        // Same three mic types; an unset value is stored as false on first read.
        return this.Type == DeviceTypes.ADIPS
            || this.Type == DeviceTypes.TouchMic 
            || this.Type == DeviceTypes.TouchPad
            ? this.lockEnabled ?? (this.lockEnabled = false) : (bool?)null;
      }
      set {
        if (this.lockEnabled != value) {
          this.lockEnabled = value;
          this.RaisePropertyChanged(() => this.LockEnabled);
        }
      }
    }

    /// <summary>Read/Write Field.</summary>
    public bool? TestMicCapsule {
      get {
        // The EVVOFEN2Tx model is excluded even among the mic types and reads null, so the
        // capsule test is not offered for it.
        return (this.Type == DeviceTypes.ADIPS
            || this.Type == DeviceTypes.TouchMic
            || this.Type == DeviceTypes.TouchPad) && this.Model != MicModels.EVVOFEN2Tx.ToString()
            ? this.testMicCapsule ?? (this.testMicCapsule = false) : (bool?)null;
      }
      set {
        // Unlike LoginTimeout, LockEnabled and Language, this setter raises a notification even
        // when the value is unchanged.
        this.testMicCapsule = value;
        this.RaisePropertyChanged(() => this.TestMicCapsule);
      }
    }

    /// <summary>Read/Write Field Set.</summary>
    public MicLanguages? Language {
      get {
        // For the three mic types an unset language is stored as MicLanguages.January2008 on first
        // read.
        return (this.Type == DeviceTypes.ADIPS
            || this.Type == DeviceTypes.TouchMic
            || this.Type == DeviceTypes.TouchPad) ? this.language ?? (this.language = MicLanguages.January2008) : (MicLanguages?)null;
      }
      set {
        if (this.language != value) {
          this.language = value;
          this.RaisePropertyChanged(() => this.Language);
        }
      }
    }

    /// <summary>The maximum number of zones this device could be assigned to.</summary>
    public int MaxZones {
      get {
        // A null Type or any type not listed falls through to 0; for example, DSP4 gives 8 and
        // Dsp8 gives 16.
        switch (this.Type) {
          case DeviceTypes.MONITOR_RELAY:
          case DeviceTypes.MONITOR:
          case DeviceTypes.MONITOR_RELAY_I_O:
          case DeviceTypes.VECTOR_AMPLIFIER:
          case DeviceTypes.VECTOR_IO:
          case DeviceTypes.VECTOR_DDC:
          case DeviceTypes.VECTOR_4LINE:
          case DeviceTypes.RTP_TO_VECTOR:
          case DeviceTypes.FIBER_RTP:
          case DeviceTypes.VECTOR_TO_MIXER:
          case DeviceTypes.VECTOR_8WAY_HS:
          case DeviceTypes.VECTOR_MCAST:
          case DeviceTypes.SCREEN:
          case DeviceTypes.VECTOR_PI:
          case DeviceTypes.FIBER_TO_VECTOR:
          case DeviceTypes.VECTOR_INPUT_INTERFACE:
          case DeviceTypes.SCREEN_PORT_EXPANDER:
          case DeviceTypes.VECTOR_PORT_EXPANDER:
          case DeviceTypes.VECTOR_MIC:
          case DeviceTypes.VECTOR_PHONE:
          case DeviceTypes.FIBER_ANALOG:
          case DeviceTypes.FIBER_DANTE:
          case DeviceTypes.FIBER_ECHO:
          case DeviceTypes.VECTOR_XLR_IN:
          case DeviceTypes.VECTOR_XLR_OUT:
          case DeviceTypes.ANALOGUE_MODULE:
          case DeviceTypes.ANALOGUE_MODULE_4IN_4OUT:
          case DeviceTypes.ANALOGUE_MODULE_8OUT:
          case DeviceTypes.FOUR_CHANNEL_EXTERNAL_INPUT_MODULE:
          case DeviceTypes.MULTI_FIBER_RTP:
          case DeviceTypes.MULTI_DEVICE:
          case DeviceTypes.MULTI_DEVICE_NON_HW:
          case DeviceTypes.MONO_POWER_AMP:
          case DeviceTypes.MONO_POWER_AMP_HS:
            // None of the types in this group can be assigned to any zone.
            return 0;
          case DeviceTypes.STEREO_POWER_AMP_HS:
            return 4;
          case DeviceTypes.ADIPS:
          case DeviceTypes.TouchMic:
          case DeviceTypes.TouchPad:
            return 1;
          case DeviceTypes.FOUR_CHANNEL_INPUT_SIP_EXTENSION_MODULE:
            return 2;
          case DeviceTypes.LOCKABLE_PAD:
            return 6;
          case DeviceTypes.VECTOR_RELAY_MODULE:
            return 1;
          case DeviceTypes.DSP4:
            return 8;
          case DeviceTypes.Dsp8:
          case DeviceTypes.Dsp8_2:
          case DeviceTypes.VECTOR_ILLUMINATION:
            return 16;
          case DeviceTypes.TRAFFIC_LIGHTS:
          case DeviceTypes.PAGING_STATION:
            return 12;
          case DeviceTypes.POWER_MEASUREMENT_MODULE:
          case DeviceTypes.POWER_MEASUREMENT_MODULE_16LINE:
            return 8;
          case DeviceTypes.VECTOR_ALERT:
            return 16;
          case DeviceTypes.FIBER_8CH_INPUT_MODULE:
            return 8;
          case DeviceTypes.FIBER_16CH_INPUT_MODULE:
            return 16;
          case DeviceTypes.FIBER_24CH_INPUT_MODULE:
            return 24;
          case DeviceTypes.FIBER_32CH_INPUT_MODULE:
            return 32;
          case DeviceTypes.POWER_RESTORATION:
            return 2;
          case DeviceTypes.VECTOR_INPUTS:
          case DeviceTypes.BRIDGE_VOLUME_GROUP_NODE:
            return 2;
          case DeviceTypes.VECTOR_REC:
          case DeviceTypes.VACS:
            return 1;
          case DeviceTypes.VECTOR_AMP_HW:
            return 4;
          case DeviceTypes.TOUCHSCREEN:
            return 4;
          case DeviceTypes.VECTOR_4RLY_IO:
            return 8;
          case DeviceTypes.VOLUME_GROUP_INPUT:
            return 4;
          case DeviceTypes.BIDIRECTIONAL_MIC_STATION:
            return 1;
          case DeviceTypes.VECTOR_XLR_PLUS:
            return 16;
          case DeviceTypes.VECTOR_XLR_PLUS_II:
            return 32;
          case DeviceTypes.ADIPS_IO:
            return 32;
          case DeviceTypes.VECTOR_V320:
            return 4;
          case DeviceTypes.ADIPS_DDC:
            // The DDC and the two TX/RX pad types share the largest limit, 256.
            return 256;
          case DeviceTypes.LOCKABLE_TX_RX_PAD:
          case DeviceTypes.LOCKABLE_TX_RX_AUX_PAD:
            return 256;
        }
        return 0;
      }
    }

    /// <summary>Which zone is used to distribute recorded audio.</summary>
    public int? RecordZone {
      get {
        return this.recordZone;
      }
      set {
        this.recordZone = value;
        this.RaisePropertyChanged(() => this.RecordZone);
      }
    }

    /// <summary>Which bus should the PDRP use to talk to the device.</summary>
    public int? PDRPBus {
      get {
        return this.pdrpBus;
      }
      set {
        this.pdrpBus = value;
        this.RaisePropertyChanged(() => this.PDRPBus);
      }
    }

    /// <summary>Control weither to enable the pull-up resistor on input lines.</summary>
    public bool? PullUpResistor {
      get {
        // LOCKABLE_PAD always reads false whatever is stored; ADIPS_IO and VECTOR_4RLY_IO default
        // to true and store it on first read; other types read null.
        return this.Type == DeviceTypes.ADIPS_IO
           || this.Type == DeviceTypes.VECTOR_4RLY_IO
           || this.Type == DeviceTypes.LOCKABLE_PAD
            ? this.Type == DeviceTypes.LOCKABLE_PAD
                ? false
                : this.pullUpResistor ?? (this.pullUpResistor = true)
            : (bool?)null;
      }
      set {
        // A value set on a LOCKABLE_PAD is kept in the field but never returned while the type
        // stays the same.
        this.pullUpResistor = value;
        this.RaisePropertyChanged(() => this.PullUpResistor);
      }
    }

    /// <summary>When the external source is not populated, set this property.</summary>
    public string ExternalSource {
      get {
        return this.externalSource;
      }
      set {
        this.externalSource = value;
        this.RaisePropertyChanged(() => this.ExternalSource);
      }
    }

    /// <summary>When the external source is not populated, set this property.</summary>
    public string ExternalSourceBus {
      get {
        return this.externalSourceBus;
      }
      set {
        this.externalSourceBus = value;
        this.RaisePropertyChanged(() => this.ExternalSourceBus);
      }
    }
    #endregion

    #endregion
  }
}
