/*
 * Holds the configuration state of one device as a view model that raises property-change
 * notifications. Most capability answers, such as whether actions, action slots, logic input slots
 * or monitoring apply, are derived from the device Type. They compare against named enum members
 * or switch on the enum's raw integer value, and the integer switches answer false or null when
 * Type is null. Display strings such as ExtraInfo, ActionString and the fault strings are built on
 * each read from the other properties. Faults are gathered from the parent system's fault list by
 * matching this device, devices it owns and child mic or Dante inputs, and that result is cached.
 * Some lists are static and shared by every device, such as supervision method names and mic model
 * images, and each is built lazily on its first read.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using GalaSoft.MvvmLight.Command;

#endregion

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    [CustomValidation(typeof (DeviceValidator), "ValidateDevice")]
    public partial class Device : EvvofenViewModelBase,
                                  IMonitorTestOwner,
                                  IZoneOwner,
                                  IDevice,
                                  IIPv4Device,
                                  IAudioZoneOwner,
                                  IAmpSlotOwner,
                                  ICobranetTransmitterOwner,
                                  IVisScreenOwner,
                                  IDanteModuleOwner,
                                  ICobranetReceiverOwner,
                                  ISipExtensionOwner,
                                  IActionOwner,
                                  ILogicInputOwner,
                                  IAudioSourceDevice,
                                  ILevelOwner
    {
        #region Constants

        public const string LEVEL_MICA = "MicALevel";
        public const string LEVEL_MICB = "MicBLevel";
        public const string LEVEL_MIC = "MicLevel";
        public const string LEVEL_AUX1 = "Aux1Level";
        public const string LEVEL_AUX2 = "Aux2Level";
        public const string LEVEL_AUX3 = "Aux3Level";
        public const string LEVEL_AUX4 = "Aux4Level";

        #endregion

        #region CTORs

        /// <summary>
        ///     Default ctor
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public Device()
        {
            // Every constructor chains down to this one, so each device starts with an empty SIP
            // extension collection before ParentSystem or Type is assigned.
            SIPExtensions = new ObservableCollection<ISIPExtension>();
        }

        public Device(IVacs parent)
            : this()
        {
            ParentSystem = parent;
        }

        /// <summary>
        /// The chain runs Device() first, then sets ParentSystem, and only then sets Type, so Type
        /// is assigned when the parent is already known.
        /// </summary>
        public Device(IVacs parent, DeviceTypes type)
            : this(parent)
        {
            // Assign the Type directly
            Type = type;
        }

        #endregion

        #region Static props

        public static string EmptyIP
        {
            // The all-zero IPv4 address is the value used when a device has no IP address.
            get { return "0.0.0.0"; }
        }

        private static ObservableCollection<string> supervisionMethods;

        private static List<MicModelImage> micModelImages528;

        // Typed object so that the class loads where WPF is absent (tests under Mono).
        private static object errorImage;

        private static object disabledImage;

        /// <summary>
        /// Built once on first read and then shared by every Device. Each entry wraps an embedded
        /// image resource in a MemoryStream, loads it into a BitmapImage and pairs it with one
        /// MicModels value, giving three entries in a fixed order.
        /// </summary>
        public static IEnumerable<MicModelImage> MicModelImages528
        {
            get
            {
                if (micModelImages528 == null)
                {
                    micModelImages528 =
                        new List<MicModelImage>();

                    BitmapImage src;

                    src = new BitmapImage();
                    src.SetSource(new MemoryStream(Resources.ApplicationImages.MS528HDTG));
                    micModelImages528.Add(new MicModelImage(MicModels.NestledCapsuleTopMic, src));

                    src = new BitmapImage();
                    src.SetSource(new MemoryStream(Resources.ApplicationImages.MS528HFM));
                    micModelImages528.Add(new MicModelImage(MicModels.HandHeldMic, src));

                    src = new BitmapImage();
                    src.SetSource(new MemoryStream(Resources.ApplicationImages.MS528VFM));
                    micModelImages528.Add(new MicModelImage(MicModels.NestledCapsuleSideMic, src));
                }
                return micModelImages528;
            }
        }

        /// <summary>
        /// False only for the four listed types. Any other type, and a null Type, can be disabled.
        /// </summary>
        public bool CanBeDisabled
        {
            get
            {
                if (Type == DeviceTypes.WES_Generic ||
                    Type == DeviceTypes.Obsolete_QESocketCluster ||
                    Type == DeviceTypes.SIPExtension ||
                    Type == DeviceTypes.Obsolete_QESocketClusterTitan)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The first read creates one static collection of three method names, and every later read
        /// on any device returns that same instance.
        /// </summary>
        public IEnumerable<string> SupervisionMethods
        {
            get
            {
                ObservableCollection<string> methods = supervisionMethods;

                if (ReferenceEquals(methods, null))
                {
                    methods = supervisionMethods = new ObservableCollection<string> { "EVVOFENNet", "Ping", "SNMP" };
                }

                return methods;
            }
        }

        /// <summary>
        /// The obsolete mobile Cobranet transmitter never reports actions, even when default or
        /// device actions exist. Every other type reports actions if it has either kind.
        /// </summary>
        public bool HasActions
        {
            get
            {
                if (Type == DeviceTypes.Obsolete_Mobile_Cobranet_Transmitter)
                    return false;
                else
                    return (HasDefaultActions || HasDeviceActions);
            }
        }

        /// <summary>
        /// Matches on the raw integer value of Type rather than on named members. A null Type, or
        /// any value not listed, gives false.
        /// </summary>
        public bool HasDeviceActions
        {
            get
            {
                DeviceTypes? deviceType = Type;

                if (deviceType.HasValue)
                {
                    switch ((int)deviceType.Value)
                    {
                        case 3:
                        case 4:
                        case 5:
                        case 15:
                        case 16:
                        case 23:
                        case 29:
                        case 32:
                        case 35:
                        case 47:
                        case 54:
                        case 55:
                        case 56:
                        case 59:
                        case 60:
                        case 64:
                        case 70:
                        case 74:
                        case 525:
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True for Titan power amp units, Titan DSPs, Outbox derivatives, DNA amps and the three
        /// listed amplifier types. When none of these apply, the result is true only for DTSI_AMP4.
        /// For example, a DTSI_AMP4 with all four flags false still reports monitoring.
        /// </summary>
        bool HasMonitoring
        {
            get
            {
                if (!IsTitanPowerAmpUnit && !IsTitanDsp && !IsOutboxDerivative && !IsDnaAmp &&
                    Type != DeviceTypes.TitanPowerAmplifierHD &&
                    Type != DeviceTypes.Tesira_BIOAMP4
                    && Type != DeviceTypes.TitanPowerAmplifier8
                   )
                {
                    return Type == DeviceTypes.DTSI_AMP4;
                }

                return true;
            }
        }

        /// <summary>
        /// Logic devices always have action slots. Otherwise only the three automation interface
        /// types and raw type value 525 do. A null Type compares unequal to 525, so the result is
        /// false.
        /// </summary>
        public bool HasActionSlots
        {
            get
            {
                if (IsLogicDevice)
                {
                    return true;
                }

                return Type == DeviceTypes.SipEnabledDeviceAutomationInterface ||
                       Type == DeviceTypes.WebRequestEnabledDeviceAutomationInterface ||
                       Type == DeviceTypes.DeviceAutomationInterface ||
                       (int?)Type == 525;
            }
        }

        private bool? _emergencyPagingEnabled;

        /// <summary>
        /// The setter raises the change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsDefault
        {
            get { return isDefault; }

            set
            {
                isDefault = value;

                RaisePropertyChanged(() => IsDefault);
            }
        }

        /// <summary>
        /// Depends only on whether Type is set. A device whose type is unknown is reported
        /// Unreachable, and any typed device is reported Discovered.
        /// </summary>
        public DiscoveryStates DiscoveryState
        {
            get
            {
                if (!Type.HasValue)
                {
                    return DiscoveryStates.Unreachable;
                }

                return DiscoveryStates.Discovered;
            }
        }

        public bool IsStubDevice { get; set; }

        /// <summary>
        /// Returns a fixed count for most listed raw type values and null for a null Type or any
        /// unlisted value. Two cases are computed: value 3 depends on Total and value 35 depends on
        /// HasExpansion.
        /// </summary>
        public int? LogicInputSlotCount
        {
            get
            {
                DeviceTypes? deviceType = Type;

                if (deviceType.HasValue)
                {
                    switch ((int)deviceType.Value)
                    {
                        case 5:
                            return 8;
                        case 60:
                            return 8;
                        case 74:
                            return 8;
                        case 16:
                            return 16;
                        case 3:
                            // The slots left after the zones are rounded down to a multiple of 8.
                            // For example, Total 5 gives 32 − 5 = 27, then 27 − 27 % 8 = 24. A
                            // null Total counts as 0 and gives 32.
                            int slots = 0x20 - (Total ?? 0);
                            slots -= (slots % 0x8);
                            return slots;
                        case 4:
                            return 4;
                        case 32:
                            return 2;
                        case 64:
                            return 4;
                        case 35:
                            // The ?? operator binds tighter than ?:, so a null HasExpansion counts
                            // as false and gives 16.
                            return (HasExpansion ?? false ? 32 : 16);
                        case 59:
                            return 4;
                        case 70:
                            return 4;
                        case 46:
                            return 4;
                        case 71:
                            return 4;
                        default:
                            break;
                    }
                }

                return null;
            }
        }

        public bool IsBackupDevice
        {
            get { return (Type == DeviceTypes.Obsolete_QEInterface || Type == DeviceTypes.Obsolete_TitanQEInterface); }
        }

        public bool IsDisplay
        {
            get { return Type == DeviceTypes.Obsolete_VisScreen; }
        }

        public bool IsController
        {
            get { return Type == DeviceTypes.Obsolete_AmpControl; }
        }

        /// <summary>
        /// Collects optional fragments in a fixed order and joins them with ", ", so a device with
        /// none of them gives an empty string. For example, frame 2, handle 7, 8 zones starting at
        /// 1 gives "Frame: 2(7), 8 Zones, Start Zone: 1".
        /// </summary>
        public string ExtraInfo
        {
            get
            {
                List<string> info = new List<string>();

                // Both the frame number and the handle must be set, or neither is shown.
                if (FrameNumber.HasValue && DeviceHandle.HasValue)
                {
                    info.Add(string.Format("Frame: {0}({1})", FrameNumber, DeviceHandle));
                }

                // Socket clusters are excluded here so that they fall into the next branch, which
                // lists the endpoint count instead of the zone count. The IP speaker branch runs
                // only when neither zone branch applies.
                if (Total.HasValue && Start.HasValue &&
                    Type != DeviceTypes.Obsolete_QESocketCluster &&
                    Type != DeviceTypes.Obsolete_QESocketClusterTitan)
                {
                    info.Add(string.Format("{0} Zones, Start Zone: {1}", Total, Start));
                }
                else if (Type == DeviceTypes.Obsolete_QESocketCluster ||
                         Type == DeviceTypes.Obsolete_QESocketClusterTitan)
                {
                    info.Add(string.Format("{0} Endpoints", DeviceList.Count()));
                    // Start is not checked for this device type, so a null Start leaves the number
                    // blank after "Start Zone: ".
                    info.Add(string.Format("Start Zone: {0}", Start));
                }
                else if (IsIpSpeaker)
                {
                    IEnumerable<VACSAction> actions = Actions;

                    int? overrideCount = null;
                    if (actions != null)
                    {
                        overrideCount = actions.Count(x => x.OverridesDefaultAction);
                    }

                    // When actions is null, overrideCount stays null, and the lifted comparison
                    // null > 0 is false, so no text is added.
                    if (overrideCount > 0)
                    {
                        info.Add(string.Format("{0} Action Overrides", overrideCount));
                    }
                }

                int? micNumber = GetMicNumber(0);

                if (micNumber.HasValue)
                {
                    info.Add(string.Format("Mic {0}", micNumber));
                }

                if (!ReferenceEquals(ButtonTemplate, null))
                {
                    info.Add("Template: " + ButtonTemplate.DisplayString);
                }

                if (!ReferenceEquals(BasDevice, null))
                {
                    info.Add("BAS: " + BasDevice.DisplayString);
                }

                if (!ReferenceEquals(BackupDnaDevice, null))
                {
                    info.Add("Backup DNA: " + BackupDnaDevice.DisplayString);
                }

                if (AccessCode > 0)
                {
                    info.Add(string.Format("Access Code: {0}", AccessCode));
                }

                if (IsDisplay)
                {
                    // Zone IDs and display IDs are each joined with "-". For example, two screens
                    // with zones 1 and 2 and displays 3 and 4 give "Zone IDs (1-2) DisplayIds
                    // (3-4)".
                    info.Add("Zone IDs ("
                           + string.Join(
                               "-",
                               VisScreens.Select(z => z.ZoneID).Select(x => x.ToString())
                               )
                           + ") DisplayIds ("
                           + string.Join(
                               "-",
                               VisScreens.Select(z => z.DisplayID)
                                         .Select(x => x.ToString())
                               )
                           + ")");
                }

                if ((IsBGMSource ?? false))
                {
                    // A null channel count is shown as 0.
                    info.Add(string.Format("BGM SOURCE({0} Channels)", NumChannels ?? 0));
                }

                if (InputOutputChannel != null)
                {
                    info.Add(string.Format("Channel: {0}", InputOutputChannel));
                }
                // This check is separate from the branch above, so an IP speaker shows its IP even
                // when the zone fragment was added.
                if (IsIpSpeaker)
                {
                    info.Add("IP: " + IP);
                }

                return string.Join(", ", info);
            }
        }

        public string ActionString
        {
            get
            {
                if (HasActions)
                {
                    // Only actions that are set are counted. If HasActions is true
                    // but none qualify, the text is "---", the same as a device with no actions.
                    int actionCount = EffectiveActions.Count(x => x.Type != ActionTypes.NotSet);
                    // Formatted with the invariant culture, so the digits do not change with the
                    // user's locale.
                    if (actionCount > 0)
                    {
                        return "Actions: " + actionCount.ToString(CultureInfo.InvariantCulture);
                    }
                }

                return "---";
            }
        }

        /// <summary>
        /// The first read scans ParentSystem.FaultList, so ParentSystem must be set by then. The
        /// result is stored in the base class cache, and later reads return that stored list
        /// instead of scanning again.
        /// </summary>
        internal IList<DisplayFault> FaultList
        {
            get
            {
                if (HasCachedValue(() => FaultList))
                {
                    return GetCachedValue(() => FaultList);
                }

                List<DisplayFault> faults;

                // A fault matches if it is raised by this device or by a device this one owns. The
                // null-conditional operator makes a fault with no device, or whose device has no
                // owner, fail to match rather than throw.
                faults = ParentSystem.FaultList.Where(
                    x =>
                    x.FaultDevice == this
                    || x.FaultDevice?.OwnerDevice == this
                    ).ToList();

                // Child mic input faults are included only for digital mic stations.
                if (IsDigitalMicStation)
                {
                    faults.AddRange(
                        ParentSystem.FaultList.Where(
                            x =>
                            x.FaultDevice is IMicInput && ((IMicInput)x.FaultDevice).ChildFor(this)));
                }
                // Child Dante source faults are included for every device type.
                faults.AddRange(
                    ParentSystem.FaultList.Where(
                        x =>
                        x.FaultDevice is IDanteSource && ((IDanteSource)x.FaultDevice).ChildFor(this)));
                SetCachedValue(() => FaultList, faults);
                return faults;
            }
        }

        /// <summary>
        /// Returns the fault count as invariant text, or an empty string when there are none.
        /// HasFaults uses the cached list, so this second read does not scan again.
        /// </summary>
        public string FaultString
        {
            get
            {
                if (HasFaults)
                {
                    return FaultList.Count.ToString(CultureInfo.InvariantCulture);
                }

                return string.Empty;
            }
        }

        public bool HasFaults
        {
            get
            {
                return FaultList.Any();
            }
        }

        public string ExpandedFaultString
        {
            get
            {
                // Joins the parts of each fault description with spaces and ends each fault with
                // CRLF, then Trim removes the final line break. For example, faults "Amp fail" and
                // "Line open" give "Amp fail\r\nLine open".
                string faults =
                    FaultList.Aggregate(string.Empty,
                                        (current, df) => current + (string.Join(" ", df.Description) + "\r\n")).Trim();

                // An empty fault list leaves the text empty after Trim, so it is replaced with a
                // fixed message.
                if (faults == string.Empty)
                {
                    faults = "No Current Faults";
                }

                return faults;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Sixteen nullable slots, all unset at construction.
        /// </summary>
        internal readonly int?[] micNumbers
            = new int?[] { null, null, null, null, null, null, null, null,
                           null, null, null, null, null, null, null, null };

        // Private
        private readonly List<VACSAction> myActions
            = new List<VACSAction>();

        private readonly ObservableCollection<IDevice> potentialTitanSources
            = new ObservableCollection<IDevice>();

        /// <summary>
        /// Each collection field from here down starts as an empty instance rather than null.
        /// </summary>
        private ObservableCollection<IAudioSource> audioFeeds = new ObservableCollection<IAudioSource>();

        private ObservableCollection<CoController> coControllers = new ObservableCollection<CoController>();

        private ObservableCollection<IDanteModule> danteModules = new ObservableCollection<IDanteModule>();

        private ObservableCollection<IExt8000Zone> ext8000Zones = new ObservableCollection<IExt8000Zone>();

        private List<string> ipAddresses = new List<string>();

        private Dictionary<string, ILevel> levels = new Dictionary<string, ILevel>();

        private ObservableCollection<ILogicInput> logicInputs = new ObservableCollection<ILogicInput>();

        private List<INoiseSensorGroup> noiseSensorGroups = new List<INoiseSensorGroup>();

        private List<ICobranetReceiver> receivers = new List<ICobranetReceiver>();

        private List<ICobranetTransmitter> transmitters = new List<ICobranetTransmitter>();

        private ObservableCollection<IVisScreen> visScreens = new ObservableCollection<IVisScreen>();

        private ObservableCollection<IZone> zones = new ObservableCollection<IZone>();

        #endregion

        #region Nested classes

        #endregion

        private string _busManagerIP;
        private List<VACSAction> _overrideEffectiveActions;
        private int accessCode;
        private RelayCommand addCoControllerCommand;
        private RelayCommand addExt8000ZoneCommand;
        private RelayCommand addVisScreenCommand;
        /// <summary>
        /// This field has no initializer and starts null. The same holds for buttonActions,
        /// frameInputs and sipExtensions below.
        /// </summary>
        private ObservableCollection<IAmpSlot> ampSlots;
        private bool? backupAmpInstalled;
        private int? backupDnaDeviceID;
        private int? basDeviceID;
        private Device beforeEdit;
        private int? bgmDeviceID;
        private int? bitDepth;
        private bool builtActions;
        private bool builtActionSlots;
        private int? bus;
        private ObservableCollection<IIntercomButtonAction> buttonActions;
        private RtpCodec? codec;
        private int? commandPort;
        private CoController currentlySelectedCoController;
        private IDevice currentlySelectedDevice;
        private ISIPExtension currentlySelectedDirectActionSIPExtension;
        private IExt8000Zone currentlySelectedExt8000Zone;
        private ISIPExtension currentlySelectedLocalSIPExtension;
        private ISIPExtension currentlySelectedPromptingSIPExtension;
        private IVisScreen currentlySelectedVisScreen;
        private int? defaultChannelLevel;
        private string description;
        private string deviceName;
        private float? dialoutRingingTimeoutSeconds;
        private float? dialoutUserInactivityTimeoutSeconds;
        private bool disabled;
        private int? emergencyPagingBundle;
        private int? emergencyPagingButtonNumber;
        private int? emergencyPagingEntryCode;
        private string enhancedVisualPagingEndpoint;
        private string externalSource;
        private string externalSourceBus;
        private int? externalSourceID;
        private bool filledZones;
        private int? firstBGMInput;
        private List<string> frameInputs;
        private int? frameNumber;
        private bool? hasExpansion;
        private int id;
        private IPAUChannelNumber? inputOutputChannel;
        private int? inputTransmitter;
        private int? intercomAnnouncementClassID;
        private int? intercomChimeID;
        private int? intercomRequestAcknowledgementToneID;
        private int? intercomRequestPromptID;
        private int? intercomToneID;
        private bool? is1200;
        private bool? isBGMSource;
        private bool isDefault;
        private bool isDynamicIP;
        private bool? isOutputDevice;
        private MicLanguages? language;
        private int? localReceivePort;
        private string localSipIpAddress;
        private string location;
        private bool? lockEnabled;
        private int? loginTimeout;
        private string macAddress;
        private int? masterDeviceID;
        private int? micLocal1ID;
        private int? micLocal2ID;
        private int? micLocal3ID;
        private int? micLocal4ID;
        private int? micTemplateID;
        private string model;
        private bool? monitorEnabled;
        private IMonitorTest monTest;
        private int? nodeID;
        private int? nodeIDOffset;
        private bool? nonEvvofenDdc;
        private int? numChannels;
        private int? ownerDeviceID;
        private int? pdrpBus;
        private int? phoneEchoCancellationTimeMS;
        private int? phoneMenuRepeatCount;
        private int? phoneNoiseFloorLevel;
        private int? pollRate;
        private bool? pullUpResistor;
        private int? recordZone;
        private int? remoteReceivePort;
        private RelayCommand removeCoControllerCommand;
        private RelayCommand removeExt8000ZoneCommand;
        private RelayCommand removeVisScreenCommand;
        private int? reportPort;
        private bool? rtpMode;
        private bool rxFilledOut;
        private int? sampleRate;
        private SidekickType? sidekickType1;
        private SidekickType? sidekickType2;
        private SidekickType? sidekickType3;
        /// <summary>
        /// Has no initializer here. The default constructor assigns a new collection through the
        /// SIPExtensions property.
        /// </summary>
        private ObservableCollection<ISIPExtension> sipExtensions;
        private int? start;
        private int? subUnit;
        private int systemNumber;
        private bool? testMicCapsule;
        private int? timeSlice;
        private int? total;
        private bool? ttsEnabled;
        private bool txFilledOut;
        /// <summary>
        /// Nullable so that a device with no known type can exist.
        /// </summary>
        private DeviceTypes? type;
        private int? userGroupID;
        private string zoneFilter;
        private string version;
        private uint? wcfPort;
    }
}
