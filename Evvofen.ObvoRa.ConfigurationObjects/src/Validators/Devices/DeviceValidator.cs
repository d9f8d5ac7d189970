/*
 * Validates one configuration device and returns the first rule it breaks as a ValidationResult,
 * or ValidationResult.Success if it breaks none. A switch on the device type runs the
 * type-specific checks and sets two flags, needsMicNum and needPullup. The rules after the switch
 * read those flags and also cover frame number, device handle, access code, bundle, mic number, IP
 * address and MAC address. Most uniqueness rules compare the device with the other entries in its
 * parent system's DeviceList, matched by ID, and IP addresses are also compared with the parent
 * system's Controllers. IsValidMacAddress is the format check used for the MAC step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices
{
    /// <summary>
    /// Holds no state: ValidateDevice is its only public member, and IsValidMacAddress is a helper
    /// for it.
    /// </summary>
    public class DeviceValidator
    {
        /// <summary>
        /// Each check returns as soon as it fails, so the caller gets only one message and the
        /// order of checks decides which message that is. Any exception raised during validation is
        /// rethrown as a plain Exception.
        /// </summary>
        public static ValidationResult ValidateDevice(Device device)
        {
            try
            {
                // The switch cases set these flags and the checks after the switch read them:
                // needsMicNum makes MicNumber required, and needPullup makes FrameNumber required.
                bool needsMicNum = false, needPullup = false;

                // The frame-number, access-code and mic-number uniqueness checks further down read
                // the sibling list through this reference.
                IVacs parentSystem = device.ParentSystem;
                switch (device.Type)
                {
                    // Requires Start, Total, PollRate and IP, checked in that order. The IP error
                    // names the "IP" member so the message can be tied to that field.
                    case DeviceTypes.RelayBoard:
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartRelay);
                        if (device.Total == null)
                            return new ValidationResult(ApplicationStrings.ttNoTotalRelays);
                        if (device.PollRate == null)
                            return new ValidationResult(ApplicationStrings.ttNoPollRate);
                        // An IP counts as missing when it is null or equal to Device.EmptyIP. Most
                        // cases below use this same test.
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP,new [] {"IP"});
                        needsMicNum = true;
                        break;

                    // This type only needs an IP address.
                    case DeviceTypes.DDB1060:
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;

                    // Checks Start, Total and then IP, and also makes MicNumber required.
                    case DeviceTypes.EntranceButtonBox:
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartRelay);
                        if (device.Total == null)
                            return new ValidationResult(ApplicationStrings.ttNoTotalRelays);
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        needsMicNum = true;
                        break;
                    // This case has no IP check. It only needs a BackupDnaDevice.
                    case DeviceTypes.BackupDNA:
                        if (device.BackupDnaDevice == null)
                            return new ValidationResult(ApplicationStrings.ttNoBackupDna);
                        break;
                    // Needs an IP address and at least one entry in VisScreens.
                    case DeviceTypes.Vis:
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        if (device.VisScreens.Count == 0)
                            return new ValidationResult(ApplicationStrings.ttNoScreens);
                        break;

                    case DeviceTypes.CobranetDeviceExt8000:
                        // Counts the other devices of this type in the same system, excluding this
                        // device by ID. Any count above zero fails, so only one such device is
                        // allowed per system. For example, if two are configured, each one sees a
                        // count of 1 and each fails.
                        int retval = device.ParentSystem.DeviceList.Count(p => p.ID != device.ID && p.Type == DeviceTypes.CobranetDeviceExt8000);
                        if (retval > 0)
                            return new ValidationResult(ApplicationStrings.ttOnlyOneExt8000Device);
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartRelay);
                        if (device.Total == null)
                            return new ValidationResult(ApplicationStrings.ttNoTotalRelays);
                        break;

                    // Both Moinier cases below test the same InputOutputChannel member. Only the
                    // message text differs, naming an input or an output channel.
                    case DeviceTypes.MoinierVBA:
                        if (device.InputOutputChannel == null)
                            return new ValidationResult("Must provide Input channel.");
                        break;

                    case DeviceTypes.MoinierBGM:
                        if (device.InputOutputChannel == null)
                            return new ValidationResult("Must provide Output channel.");
                        break;

                    case (DeviceTypes.MoinierVBAAudioStation):
                        // When the device is not a BGM source, the audio feed at index 1 must have
                        // a mic number. MicNumber on the device itself is also made required
                        // through needsMicNum.
                        if (device.IsBGMSource == false)
                        {
                            needsMicNum = true;
                            IAudioSource _AudioFeed = device.AudioFeeds[1];
                            if (_AudioFeed.MicNumber == null) return new ValidationResult(ApplicationStrings.ttNoMicNum);
                        }
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;

                    // These four station types only need an IP address.
                    case DeviceTypes.MoinierIP:
                    case DeviceTypes.MoinierIPComboStation:
                    case DeviceTypes.MoinierGaBAStation:
                    case (DeviceTypes.MoinierVBAMonitorStation):
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;

                    case (DeviceTypes.CellstationKeypadVolumeControl):
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;
                    // Requires a start sign and an IP address. After that come the child-device
                    // mix rule and the dial-number rules for button actions.
                    case (DeviceTypes.SignActuator):
                    case (DeviceTypes.WarningsActuator):
                        if (device.Start == null) return new ValidationResult(ApplicationStrings.ttNoStartSign);
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);

                        // device.DeviceList here is this device's own list, not the system's list.
                        // The check fails when that list holds at least one IP speaker and also at
                        // least one RTP_In or RTP_Out device.
                        var devices = device.DeviceList.ToList();
                        if (devices.Any(d => d.IsIpSpeaker) && devices.Any(d => d.Type == DeviceTypes.RTP_In || d.Type == DeviceTypes.RTP_Out))
                            return new ValidationResult(ApplicationStrings.ttCannotMixCobranetAndRtpDevices);
                        // Only DialNumber actions are checked. Each such action runs every check
                        // below, including the dial-out check at the end.
                        foreach (var deviceButtonAction in device.ButtonActions)
                        {
                            if (deviceButtonAction.ActionType == IntercomButtonActionType.DialNumber)
                            {
                                if (string.IsNullOrWhiteSpace(deviceButtonAction.NumbersToDial))
                                {
                                    return
                                        new ValidationResult(
                                            ApplicationStrings.Error_MustProvideNumberToDial,
                                            new[] {"ButtonActions"});
                                }

                                // A '*' in the numbers is rejected only when the SIP mode is
                                // NotConfigured. If any link in the null-conditional chain is
                                // null, the comparison is false and '*' is allowed.
                                if (deviceButtonAction.ParentDevice?.ParentSystem?.SipConfiguration
                                        ?.SipConfigurationMode == SipConfigurationModes.NotConfigured &&
                                    deviceButtonAction.NumbersToDial.Contains("*"))
                                {
                                    return
                                        new ValidationResult(
                                            ApplicationStrings.Error_NoStarInNumbersToDial,
                                            new[] {"ButtonActions"});
                                }

                                // The numbers split on both ',' and '|'. For example,
                                // "101,102|103" gives three entries, and each is checked. Entries
                                // are not trimmed, so "101, 102" gives the entry " 102".
                                var numbersToDial = deviceButtonAction.NumbersToDial.Split(new[] {',', '|'});
                                for (int i = 0; i < numbersToDial.Length; i++)
                                {
                                    var numberToDial = numbersToDial[i];
                                    // An entry fails if it matches the text of any prompting SIP
                                    // extension.
                                    if (
                                        device.ParentSystem.SipConfiguration.PromptingSipExtensions.View.OfType
                                            <ISIPExtension>()
                                            .Any(x => x.Extension.ToString() == numberToDial))
                                    {
                                        return
                                            new ValidationResult(
                                                ApplicationStrings.Error_CannotDialDirectOrPromptingExtensions,
                                                new[] {"ButtonActions"});
                                    }
                                    // The same test against the direct SIP extensions.
                                    if (
                                        device.ParentSystem.SipConfiguration.DirectSipExtensions.View.OfType
                                            <ISIPExtension>()
                                            .Any(x => x.Extension.ToString() == numberToDial))
                                    {
                                        return
                                            new ValidationResult(
                                                ApplicationStrings.Error_CannotDialDirectOrPromptingExtensions,
                                                new[] {"ButtonActions"});
                                    }
                                    // The same test against the non-local extensions that have a
                                    // value, on every MoinierDeviceI440 device in the system.
                                    if (
                                        device.ParentSystem.DeviceList
                                            .Where(t => t.Type == DeviceTypes.MoinierDeviceI440)
                                            .OfType<ISipExtensionOwner>()
                                            .Any(
                                                sipDeviceOwner =>
                                                    sipDeviceOwner.SIPExtensions
                                                        .Where(x => x.Extension.HasValue)
                                                        .Any(x => x.Extension.ToString() == numberToDial && !x.IsLocal)))
                                    {
                                        return
                                            new ValidationResult(
                                                ApplicationStrings.Error_CannotDialDirectOrPromptingExtensions,
                                                new[] {"ButtonActions"});
                                    }
                                }
                                // Fails unless at least one extension on a MoinierDeviceI440
                                // device allows outgoing calls. All over an empty sequence is
                                // true, so a system with no such devices, or with devices that
                                // have no extensions, also gets Error_NoDialoutConfigured.
                                if (
                                    device.ParentSystem.DeviceList
                                        .Where(t => t.Type == DeviceTypes.MoinierDeviceI440)
                                        .OfType<ISipExtensionOwner>()
                                        .All(
                                            x =>
                                                x.SIPExtensions.All(
                                                    j => !j.AllowOutgoingCalls)))
                                {
                                    return
                                        new ValidationResult(
                                            ApplicationStrings.Error_NoDialoutConfigured,
                                            new[] {"ButtonActions"});
                                }
                            }
                        }
                        break;

                    // A mic number is required only when the gateway is not a BGM source and at
                    // least one Dante module has a transmitter. A null DanteModules list gives
                    // false.
                    case DeviceTypes.TitanGateway:
                        needsMicNum = device.IsBGMSource == false &&
                                      (device.DanteModules?.Any(m => m.DanteTransmitters?.Any() ?? false) ?? false);

                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);

                        // When DanteModules is not null, at least one module must have a receiver
                        // or a transmitter. An empty list fails, because Any over it is false. A
                        // null list skips both module checks.
                        if (device.DanteModules != null && !device.DanteModules.Any(m => (m.DanteReceivers?.Any() ?? false) || (m.DanteTransmitters?.Any() ?? false)))
                        {
                            return new ValidationResult("Must define at least one Dante Module with at least one transmitter or receiver");
                        }

                        // Every module must have a non-blank name.
                        if (device.DanteModules != null && !device.DanteModules.All(m => !string.IsNullOrWhiteSpace(m.Name)))
                        {
                            return new ValidationResult("Must define a name for all Dante modules");
                        }

                        break;

                    // Total is required only when Start is set. A pull-up resistor and an IP
                    // address are always required.
                    case DeviceTypes.CobranetDevice:
                        needsMicNum = true;
                        if (device.Start != null && device.Total == null)
                            return new ValidationResult(ApplicationStrings.ttNoTotalRelays);
                        if (device.PullUpResistor == null)
                            return new ValidationResult(ApplicationStrings.ttNoPullup);
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;

                    // Sets needPullup, so the FrameNumber requirement after the switch also
                    // applies to this type.
                    case DeviceTypes.V62:
                        needPullup = true;
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        if (device.FrameNumber == null)
                            return new ValidationResult(ApplicationStrings.ttNoFrameNumber);
                        break;

                    // Each extension of type SIPExtension goes through SIPExtensionValidator. The
                    // first failure is returned, with its message prefixed by the extension value.
                    // Items of other types are skipped by OfType.
                    case DeviceTypes.MoinierDeviceI440:
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        foreach (var iaDevice in device.SIPExtensions.OfType<SIPExtension>())
                        {
                            var retVal = SIPExtensionValidator.ValidateExtension(iaDevice);
                            if (retVal != ValidationResult.Success)
                                return new ValidationResult("SIP Extension " + iaDevice.Extension + ": " + retVal.ErrorMessage);
                        }
                        break;


                    // These types only need a mic number. They have no IP check.
                    case DeviceTypes.SignText:
                    case DeviceTypes.SignGraphic:
                    case DeviceTypes.RoomMapper:
                        needsMicNum = true;
                        break;
                    // Needs both the main IP address and a CobraNet IP address. The second error
                    // names the "CobraNetIP" member.
                    case (DeviceTypes.IAStation):
                        needsMicNum = true;
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        if (device.CobraNetIP == null || device.CobraNetIP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoCobraNetIP, new[] { "CobraNetIP" });

                        break;
                        case (DeviceTypes.SpeakerTransmitterStation):
                        needsMicNum = true;
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;

                    // Total is a nullable comparison, so a null Total compares as false and
                    // passes. A Total of 3 fails and a Total of 2 passes. Start is still required.
                    case DeviceTypes.FarpointeElevatorStation:
                    case DeviceTypes.FarpointeStairwellStation:
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        if (device.Total > 2)
                            return new ValidationResult("Too many zones.  Maximum of 2");
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartZone);

                        break;

                    // Same pattern with a limit of 1 zone: a Total of 2 fails.
                    case DeviceTypes.UlandPagingStation:
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        if (device.Total > 1)
                            return new ValidationResult("Too many zones.  Maximum of 1");
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartZone);

                        break;

                    // A Total above 4 fails, so 5 fails and 4 passes. The check is skipped when
                    // Total is null.
                    case DeviceTypes.FelMarkGaba:
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        if (device.Total > 4)
                            return new ValidationResult("Too many zones.  Maximum of 2");
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartZone);
                        break;

                    // Same checks and limit as the previous case: IP, a Total of at most 4, and
                    // Start.
                    case DeviceTypes.IPElevatorStation:

                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        if (device.Total > 4)
                            return new ValidationResult("Too many zones.  Maximum of 2");
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartZone);

                        break;

                    // Needs at least one receiver and one transmitter. The channel counts of all
                    // transmitters are added up and compared with 8, or with 16 when the system's
                    // sound card is DualCore. For example, two transmitters of 6 channels each
                    // give 12, which fails at 8 and passes at 16. The limit is appended to the
                    // message.
                    case DeviceTypes.WattLogicCobranetDevice:
                        if (device.Receivers.Count == 0)
                            return new ValidationResult(ApplicationStrings.ttNoReceivers);
                        if (device.Transmitters.Count == 0)
                            return new ValidationResult(ApplicationStrings.ttNoTransmitters);
                        int maxChannels = 8;
                        if (device.ParentSystem?.SoundcardType == SoundcardTypes.DualCore)
                            maxChannels = 16;
                        if (device.Transmitters.Sum(t => t.NumberOfChannels) > maxChannels)
                            return new ValidationResult(ApplicationStrings.ttTooManyTransmitterChannels+maxChannels.ToString()+".");
                        break;

                    // Requires Start, Total and IP, in that order, using the sign-specific
                    // messages.
                    case DeviceTypes.SignActuatorAudioStation:
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartSign);
                        if (device.Total == null)
                            return new ValidationResult(ApplicationStrings.ttNoTotalSigns);
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;

                        

                    // Only owned devices, meaning those with a non-null OwnerDevice, need a Node
                    // ID. A null NodeID counts as 0 and fails.
                    case DeviceTypes.SwissCom:
                    case DeviceTypes.UlandMultiZone:
                    case DeviceTypes.UlandFaultTolerant:
                    case DeviceTypes.FrecklesComm:
                        if (device.OwnerDevice != null && device.NodeID.GetValueOrDefault() == 0)
                            return new ValidationResult("Device wasn't given a Node ID, try deleting it and readding it.");
                        break;

                    // Sets needPullup, so FrameNumber is required. Then it checks Start, Total,
                    // DeviceHandle and IP.
                    case DeviceTypes.Bitech:
                    case DeviceTypes.BitechWithCommunicator:
                        needPullup = true;
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartZone);
                        if (device.Total == null)
                            return new ValidationResult(ApplicationStrings.ttNoTotalZones);
                        if (device.DeviceHandle == null)
                            return new ValidationResult(ApplicationStrings.ttNoDevHandle);
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;
                    // The same zone and IP checks, without a device-handle or frame requirement.
                    case DeviceTypes.Any:
                    case DeviceTypes.AnyWithCommunicator:
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartZone);
                        if (device.Total == null)
                            return new ValidationResult(ApplicationStrings.ttNoTotalZones);
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;
                    // The same zone and IP checks, plus a required mic number.
                    case DeviceTypes.K11:
                    case DeviceTypes.K12:
                        needsMicNum = true;
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartZone);
                        if (device.Total == null)
                            return new ValidationResult(ApplicationStrings.ttNoTotalZones);
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;
                    // Needs a mic number, an IP address and a start relay.
                    case DeviceTypes.HornSpeaker:
                        needsMicNum = true;
                        if (device.IP == null || device.IP.Equals(Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        if (device.Start == null)
                            return new ValidationResult(ApplicationStrings.ttNoStartRelay);
                        break;
                    // Only a null IP is rejected here, so a value equal to Device.EmptyIP passes.
                    case DeviceTypes.GalaxyDna:
                        if (device.IP == null)
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;
                    // Fails only when both Total and NumChannels are positive. A null on either
                    // side compares as false.
                    case DeviceTypes.MoinierIPLine:
                        if (device.Total > 0 && device.NumChannels > 0)
                            return new ValidationResult(
                                "Internal Audio Devices can be either record or playback, but not both");
                        break;
                    // The two backup IPs must be both set or both null. The error names the member
                    // that is missing.
                    case DeviceTypes.RouteMessageDevice:
                        if (device.BackupGlobalCobraNetIP == null && (device.BackupLocalCobraNetIP != null))
                            return new ValidationResult(ApplicationStrings.ttNoIP, new[] { "BackupGlobalCobraNetIP" });
                        if (device.BackupLocalCobraNetIP == null && (device.BackupGlobalCobraNetIP != null))
                            return new ValidationResult(ApplicationStrings.ttNoIP, new[] { "BackupLocalCobraNetIP" });
                        break;
                    // Needs at least one module with a non-blank name. All over an empty list is
                    // true, so a device with no modules also fails.
                    case DeviceTypes.InternetRadio:
                        if (device.DanteModules.All(x => string.IsNullOrWhiteSpace(x.Name)))
                        {
                            return new ValidationResult("Must provide at least one Dante module name", new []{"DanteModules" });
                        }
                        break;
                    // Any type without its own case just needs an IP address.
                    default:
                        if (device.IP == null || Equals(device.IP, Device.EmptyIP))
                            return new ValidationResult(ApplicationStrings.ttNoIP);
                        break;
                }
                // These Titan device kinds need a frame number whatever their type.
                if (device.IsTitanPowerAmpUnit || device.IsTitanBridgeDevice || device.IsTitanDsp)
                    needPullup = true;
                // The flags set in the switch are applied here, after every type case has passed.
                if (needsMicNum && device.MicNumber == null) return new ValidationResult(ApplicationStrings.ttNoMicNum);
                if (needPullup && device.FrameNumber == null) return new ValidationResult(ApplicationStrings.ttNoFrameNumber);
                // A frame number that is set must be in the range 1 to 32, so 0 and 33 fail. The
                // device-handle uniqueness check runs only when a frame number is set.
                if (device.FrameNumber != null)
                {
                    if (device.FrameNumber < 1 || device.FrameNumber > 32)
                        return new ValidationResult(ApplicationStrings.ttBadFrameNumber);
                    if (parentSystem.DeviceList.Where(d => d.ID != device.ID).Where(d => d.DeviceHandle != null).Any(dev => dev.DeviceHandle == device.DeviceHandle))
                        return new ValidationResult(ApplicationStrings.ttDuplicateDeviceHandle);
                }

                // Null and 0 both count as no access code. A code that is set must not be negative
                // and must not match any other device in the system.
                if (device.AccessCode != null && device.AccessCode != 0)
                {
                    if (device.AccessCode.Value < 0)
                        return new ValidationResult("Access code must be a positive number");
                    if (parentSystem.DeviceList.Where(dev => dev.ID != device.ID).Any(dev => dev.AccessCode == device.AccessCode))
                        return new ValidationResult("Access code must be unique");
                }

                // Stub devices skip the bundle check, the mic range checks and the mic uniqueness
                // check.
                if (!device.IsStubDevice)
                {
                    // Every transmitter bundle must be in the range 0 to 65535.
                    if (device.Transmitters.Any(a => a.Bundle > ushort.MaxValue || a.Bundle < 0))
                        return new ValidationResult("Bad bundle number on transmitter. Bundle numbers must be between 0 and "+ushort.MaxValue.ToString());
                    // A null MicNumber compares as false here, so it passes.
                    if (device.MicNumber < 0) return new ValidationResult("Bad mic number.  Mic numbers must be positive.");
                    // Applies to digital mic stations other than the DigitalMicStation and
                    // MoinierDeviceI440 types. The mic limit depends on the numbering scheme: 400
                    // under NewIei and 240 under Legacy. GetMicNumber is called for positions 1 to
                    // 24.
                    if ((device.ParentSystem != null &&
                         VACS.NumberingScheme == ObvoRaNumberingScheme.NewIei) && device.IsDigitalMicStation && device.Type != DeviceTypes.DigitalMicStation && device.Type != DeviceTypes.MoinierDeviceI440)
                    {
                        for (int i = 0; i < 24; i++)
                        {
                            if (device.GetMicNumber(i + 1) > 400)
                                return new ValidationResult("Bad mic number.  Mic numbers must be less than or equal to 400.");
                        }
                    }
                    else if ((device.ParentSystem != null &&
                              VACS.NumberingScheme == ObvoRaNumberingScheme.Legacy) && device.IsDigitalMicStation && device.Type != DeviceTypes.DigitalMicStation && device.Type != DeviceTypes.MoinierDeviceI440)
                    {
                        for (int i = 0; i < 24; i++)
                        {
                            if (device.GetMicNumber(i + 1) > 240)
                                return new ValidationResult("Bad mic number.  Mic numbers must be less than or equal to 240.");
                        }
                    }

                    // A mic number that is set must differ from the mic number of every other
                    // device in the system.
                    if (device.MicNumber != null)
                        if (parentSystem.DeviceList.Where(dev => dev.ID != device.ID).Any(dev => dev.MicNumber == device.MicNumber))
                            return new ValidationResult(ApplicationStrings.ttDuplicateMicNumber);
                }

                // A sibling of one of these types is left out of the IP duplicate check only when
                // it has an OwnerDeviceID. A sibling without an owner is still compared.
                var ignoreIPDuplicationTypes = new[] { DeviceTypes.RelayBoard, DeviceTypes.MoinierDeviceI440, DeviceTypes.UlandFaultTolerant, DeviceTypes.FrecklesComm, DeviceTypes.MoinierIPLine, DeviceTypes.CobranetDeviceExt8000 };
                // Devices of these types are left out of the IP duplicate check entirely, both as
                // the device being validated and as siblings.
                var alwaysIgnoreIPDuplicationTypes = new[]
                    {DeviceTypes.SignActuatorAudioStation, DeviceTypes.SignActuator, DeviceTypes.WarningsActuator, DeviceTypes.MoinierVBA, DeviceTypes.MoinierBGM, DeviceTypes.CobranetDeviceExt8000};
                if (device.Type.HasValue && !alwaysIgnoreIPDuplicationTypes.Contains(device.Type.Value))
                    if (device.ParentSystem != null)
                    {
                        // Leaves out this device by ID, any sibling it owns, and its own owner, so
                        // an owner and its owned devices may share an IP. Each IP of a sibling
                        // other than EmptyIP is compared with every IP of this device, and the
                        // first match fails with the sibling's name.
                        foreach (var dev in device.ParentSystem.DeviceList.Where(d => d.Type.HasValue && d.ID != device.ID
                            && ((!ignoreIPDuplicationTypes.Contains(d.Type.Value)) || (!d.OwnerDeviceID.HasValue))
                            && (device != d.OwnerDevice)
                            && (device.OwnerDevice != d)
                            && !alwaysIgnoreIPDuplicationTypes.Contains(d.Type.Value)))
                            if (
                                dev.IPAddresses.Any(
                                    i =>
                                        (i != Device.EmptyIP) &&
                                        device.IPAddresses.Contains(i))
                                )
                                return new ValidationResult("IP address is duplicate of device: " + dev.DisplayString + ".  Please change the IP address.", new[] { "IP" });
                        // Skips the controller whose ID equals minus OwnerDeviceID: an
                        // OwnerDeviceID of -3 skips controller 3. When OwnerDeviceID is null the
                        // product is null, so no controller is skipped.
                        foreach (IController systemToCheck in device.ParentSystem.Controllers)
                        {
                            if (systemToCheck.ID != (-1 * device.OwnerDeviceID))
                                if (
                                    device.IPAddresses.Any(
                                        i => (i != Device.EmptyIP) && (i == systemToCheck.IP))
                                    )
                                    return
                                        new ValidationResult(
                                            "IP Address is duplicate of system: " + systemToCheck.DisplayString +
                                            ". Please change the IP address.", new[] {"IP"});
                        }
                    }


                // Blank and "virtual" MAC addresses pass here because required is false. Any other
                // value must be exactly 12 hex digits. For example, "00:1a:2b:3c:4d:5e" has 17
                // characters and fails.
                if (!IsValidMacAddress(device.MACAddress, false)) return new ValidationResult(ApplicationStrings.ttNoMacAddress, new[] { "MACAddress" });
                // Virtual and blank addresses are not checked for duplicates. Other devices are
                // excluded by reference, and addresses are compared with the string == operator,
                // so "AABB…" and "aabb…" do not count as a match.
                if (device.MACAddress?.ToLower() != "virtual" && !string.IsNullOrWhiteSpace(device.MACAddress))
                {
                    IDevice d = device.ParentSystem.DeviceList.FirstOrDefault(dev => dev != device && dev.MACAddress == device.MACAddress);
                    if (d != null)
                    {
                        return new ValidationResult("MAC address is a duplicate of device: " + d.DisplayString + ".  MAC address must be unique.", new[] { "MACAddress" });
                    }
                }
                return ValidationResult.Success;
            }
            catch (Exception ex)
            {
                // The message holds ex.ToString(), so it includes the original exception type,
                // message and stack trace as text.
                throw new Exception("Validation Error: " + ex);
            }
        }

        /// <summary>
        /// The address is lower-cased first, and null becomes an empty string. Because &amp;&amp;
        /// binds tighter than ||, "virtual" or a blank value passes only when required is false.
        /// With required set to true, only 12 hex characters pass.
        /// </summary>
        private static bool IsValidMacAddress(string macAddress, bool required)
        {
            // The characters allowed in a MAC address. Because the input is lower-cased first,
            // upper-case hex letters are accepted too.
            const string mac = "abcdef0123456789";
            macAddress = macAddress?.ToLower() ?? string.Empty;

            return macAddress == "virtual" && !required || (!required && string.IsNullOrWhiteSpace(macAddress))
                   || (macAddress.Length == 12 && macAddress.All(c => mac.Contains(c)));
        }
    }
}
