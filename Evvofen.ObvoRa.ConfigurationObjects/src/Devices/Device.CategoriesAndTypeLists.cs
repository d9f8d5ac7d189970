/*
 * Gathers the shared static lookup data that the rest of the partial Device class draws on. This
 * covers display names for device categories read from the string resources, a flag for refreshing
 * the action list, and SideKick entry code lists. It also holds a lazily built enum-name converter
 * and arrays that sort device types into Dante, single-module, IP-only and CobraNet groups. The
 * type arrays overlap rather than split the enum: FireAlarmB sits in both the IP-only and CobraNet
 * lists, and VacsNetaudio and CobraNetAvIoCard sit in both the Dante and CobraNet lists. Two small
 * nested holders pair a mic model with its image and keep a Dante module's transmitter and
 * receiver names.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using GalaSoft.MvvmLight.Command;
using Evvofen.GUI.Converters;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Helpers;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using System.Windows;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.ObvoRa.Devices;
using IDevice = Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces.IDevice;
using Evvofen.ObvoRa.Types;
using System.Collections.Generic;
using Evvofen.GUI.Converters;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    /// <summary>
    /// Provides a Device.
    /// </summary>
    /// <seealso cref="Evvofen.GUI.Tools.EvvofenViewModelBase" />
    /// <seealso cref="Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces.IZoneOwner"/>
    /// <seealso cref="Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces.IDevice" />
    public partial class Device : EvvofenViewModelBase
                                , IMonitorTestOwner
                                , IZoneOwner
                                , ILevelOwner
                                , IDevice
                                , IIPv4Device
    {
        #region "Class Constants"

        /// <summary>
        /// Each category name is read from ApplicationStrings once, when the Device type is first
        /// initialised, so a later change of UI culture leaves these values as they were. The
        /// fields are public and not readonly, so any code can also overwrite them, and the change
        /// applies to every device at once.
        /// </summary>
        public static string Category_ControllersSubsystems = ApplicationStrings.ControllersSubsystems;
        public static string Category_CobraNetMicStations = ApplicationStrings.CobraNetMicStations;
        public static string Category_DanteMicStations = ApplicationStrings.DanteMicStations;
        public static string Category_CobraNetAmplifiersOptions = ApplicationStrings.CobraNetAmplifiersOptions;
        public static string Category_DanteAmplifiersOptions = ApplicationStrings.DanteAmplifiersOptions;
        /// <summary>
        /// Unlike the other categories, this one names groups of endpoints rather than a kind of
        /// hardware, though it is read from the resources in the same way.
        /// </summary>
        public static string Category_EndpointGroups = ApplicationStrings.EndpointGroups;
        public static string Category_CobraNetLineLevelAudioDevices = ApplicationStrings.CobranetLineLevelAudioDevices;
        public static string Category_LogicRelayDevices = ApplicationStrings.LogicRelayDevices;
        public static string Category_ThirdPartyDevices = ApplicationStrings.ThirdPartyDevices;
        /// <summary>
        ///  Gets or sets a value indicating whether the action list is to be refreshed.
        /// </summary>
        /// <value>
        /// <c>true</c> if the action list is to be refreshed; otherwise, <c>false</c>.
        /// </value>
        public static bool RefreshActionList { get; set; } = true;


        /// <summary>
        /// The side kick1 entry codes
        /// </summary>
        public static readonly List<int> SideKick1EntryCodes = new List<int> { 32756, 32757, 32758, 32759 };

        /// <summary>
        /// The side kick2 entry codes.
        /// </summary>
        public static readonly List<int> SideKick2EntryCodes = new List<int> { 32760, 32761, 32762, 32763 };

        /// <summary>
        /// The side kick3 entry codes.
        /// </summary>
        public static readonly List<int> SideKick3EntryCodes = new List<int> { 32764, 32765, 32766, 32767 };

        /// <summary>
        /// Name things nicer.
        /// </summary>
        // Made on first use and held as object, so that the class loads where WPF is absent (tests under Mono).
        static object friendlyNameConverter;
        /// <summary>
        /// The first read builds the converter and stores it in the object field. Every later read
        /// casts and returns that same instance. As a result, no EnumToFriendlyNameConverter is
        /// created until something actually asks for a friendly name.
        /// </summary>
        static EnumToFriendlyNameConverter FriendlyNameConverter => (EnumToFriendlyNameConverter)(friendlyNameConverter ?? (friendlyNameConverter = new EnumToFriendlyNameConverter()));

        /// <summary>
        /// Gets the devices listed under each device as a dante module.
        /// </summary>
        public static readonly DeviceTypes[] DanteDeviceTypes = new[]{DeviceTypes.VacsPoe, DeviceTypes.EvacMetafaceInterface,
            DeviceTypes._500Network, DeviceTypes.SideKick, DeviceTypes.CobraNetAvIoCard, DeviceTypes.VacsAlphaBoardInterfaceA,
            DeviceTypes.VacsAlphaBoardInterfaceB, DeviceTypes.VacsAlphaBoardInterfaceC, DeviceTypes.VacsAlphaBoardInterfaceD,
            DeviceTypes.VacsPim, DeviceTypes.DigicapCd300_8, DeviceTypes.Mediaserver,
            DeviceTypes.Evpa4X125V, DeviceTypes.DcnFirmwareUpdateManager, DeviceTypes.VacsNetaudio, DeviceTypes.VacsNetaudioIp};

        /// <summary>
        /// Every entry here also appears in DanteDeviceTypes, so this is a narrower subset of the
        /// Dante group. Unlike the public type lists, it can be read only inside this assembly.
        /// </summary>
        internal static readonly DeviceTypes[] SingleDanteModuleDevices = new[]{DeviceTypes.VacsPoe, DeviceTypes.SideKick, DeviceTypes._500Network,
            DeviceTypes.Mediaserver, DeviceTypes.Evpa4X125V, DeviceTypes.DigicapCd300_8, DeviceTypes.VacsPim };

        /// <summary>
        /// Gets the Device Types that only allow there to be one IVacsIpEndpoint
        /// </summary>
        public static readonly DeviceTypes[] IPOnlyDeviceTypes = new[]{DeviceTypes.CallStation, DeviceTypes.IsdnCodec, DeviceTypes.Mrc4, DeviceTypes.MrcGw4,
                                                                       DeviceTypes.MrcInOut, DeviceTypes.DiveraAlamGw2P,
                                                                       DeviceTypes.IsdnCS, DeviceTypes.FireAlarm, DeviceTypes.FireAlarmB,
                                                                       DeviceTypes.D700FireAlarmB, DeviceTypes.VacsSmartEvac, DeviceTypes.VirtualDeviceOddc,
                                                                       DeviceTypes.VirtualDeviceMrc, DeviceTypes.VirtualDeviceMrcInOut, DeviceTypes.VacsPhoneGw,
                                                                       DeviceTypes.VirtualDeviceMediaServer,
                                                                       DeviceTypes.VirtualDeviceCsi, DeviceTypes.VirtualDeviceMrBridge, DeviceTypes.VirtualDeviceMrEmbedded};

        /// <summary>
        /// Gets a collection of all Cobranet-type DeviceTypes.
        /// </summary>
        public static readonly DeviceTypes[] CobranetDeviceTypes = new[] {DeviceTypes.CobraNetAvIoCard, 
            DeviceTypes.IWallIoCard, DeviceTypes.FireAlarmB, DeviceTypes.CobraNetExtender,
            DeviceTypes.CobraNetAmp, DeviceTypes.IIQ, 
            DeviceTypes.IndustrialAmplifier,  DeviceTypes.EvacInterface, 
            DeviceTypes.IwallAmp, DeviceTypes.BASmm,  DeviceTypes.CobranetCallStationsExtender,
            DeviceTypes.IndustrialAmplifierDuo, DeviceTypes.VacsAudioIpIIpcaD, DeviceTypes.VacsAudioCobranet,
            DeviceTypes.VacsAudioCobranetDeviceIpA, DeviceTypes.VacsAudioCobranetDeviceIIpcaSc, DeviceTypes.VacsAudioCobranetDeviceIISc,
            DeviceTypes.VacsAudioCobranetDeviceIIScD,DeviceTypes.VacsAudioCobranetDeviceIIScF, DeviceTypes.VacsAudioCobranetDeviceIISdcD,
            DeviceTypes.VacsAudioCobranetDeviceIISdcF,DeviceTypes.VacsAudioCobranetDeviceIpcaD, DeviceTypes.VacsAudioCobranetDeviceIpcaF,
            DeviceTypes.VacsAudioCobranetDeviceIpcaScF, DeviceTypes.VacsSystemInterfaceCd300, DeviceTypes.IndustrialAmplifierToo,
            DeviceTypes.DigiCapCd300, DeviceTypes.CobraNetCsi, DeviceTypes.PhoneGw, DeviceTypes.Alert1200, 
            DeviceTypes.TurboVac, DeviceTypes.VacsNetaudio, DeviceTypes.CobraNetBridge,
            DeviceTypes.VacsAudioCobranetDeviceIpcaScD, DeviceTypes.VacsAudioCobranetDeviceIISdc};

        #endregion

        /// <summary>
        /// Pairs a microphone model with its image.
        /// </summary>
        public class MicModelImage
        {
            /// <summary>
            /// Stores both arguments as given, with no null check, so passing a null image simply
            /// leaves TypeImage null until it is set.
            /// </summary>
            public MicModelImage(MicModels mt, ImageSource tI)
            {
                MicModel = mt;
                TypeImage = tI;
            }

            /// <summary>
            /// The setter is public, so the model can be changed after construction, and
            /// MicModelName reflects the new value on its next read.
            /// </summary>
            public MicModels MicModel { get; set; }

            /// <summary>
            /// Holds whatever ImageSource the caller supplies; this class neither loads nor alters
            /// the image.
            /// </summary>
            public ImageSource TypeImage { get; set; }

            /// <summary>
            /// Computed on every read from the enum's ToString, so it returns the member name, such
            /// as the name of the current MicModels value, rather than a stored label. For a value
            /// outside the defined members, it returns the number as text.
            /// </summary>
            public string MicModelName => MicModel.ToString();
        }

        /// <summary>
        /// Holds the transmitter and receiver names of a dante module.
        /// </summary>
        internal class DanteModuleDefinition
        {
            /// <summary>
            /// Keeps references to the caller's arrays rather than copies. Changing an element of
            /// either array afterwards therefore shows through TransmitterNames and ReceiverNames.
            /// </summary>
            public DanteModuleDefinition(string[] transmitterNames, string[] receiverNames)
            {
                TransmitterNames = transmitterNames;
                ReceiverNames = receiverNames;
            }

            /// <summary>
            /// Only the array reference is fixed after construction; any code inside the assembly
            /// can still edit the array's contents.
            /// </summary>
            internal string[] TransmitterNames { get; }

            /// <summary>
            /// Transmitter and receiver lists are independent, so they may differ in length, and
            /// either may be empty or null as passed in.
            /// </summary>
            internal string[] ReceiverNames { get; }
        }
    }
}
