/*
 * Declares the contracts for controller view models in a Vacs system, with data-annotation and
 * custom attributes giving display names, field sizes, validation ranges and visibility
 * conditions. IController is the common base. It carries identity, type, description and an IP
 * held both as text and as a parsed IPAddress. Through IModelParser<VacsController>, every
 * controller can be read from and written to a VacsController record. IPrimaryController adds a
 * validated SystemNumber, and the ACS, remote VACS, remote 5400 and local VACS contracts build on
 * it, while IRemote8000Controller and IVacsLifeline derive from IController directly.
 * IBridgeDeviceOwner is a separate contract for the bridge-device and audio-transport members that
 * the remote VACS and 5400 contracts share.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Net;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using System.Collections.Generic;
using System.Collections;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Properties;

namespace Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces
{
	public interface IAcsController : IPrimaryController
	{
		/// <summary>
		/// The text form is settable and the parsed form is exposed read-only, so callers change
		/// the address through the string.
		/// </summary>
		String BackupIPAddress { get; set; }
		IPAddress TypedBackupIPAddress { get; }

		/// <summary>
		/// The attribute names a property, IsAcs5400, that this interface does not declare.
		/// </summary>
		[VisibilityControlled("IsAcs5400")]
		Int32 RemoteTx { get; set; }

		AudioTransportType AudioTransport { get; set; }

		/// <summary>
		/// These bridge and transport members are declared here directly rather than by inheriting
		/// IBridgeDeviceOwner, so an IAcsController cannot be passed where an IBridgeDeviceOwner is
		/// expected, and it carries none of that contract's attributes.
		/// </summary>
		Int32? BridgeDeviceID { get; set; }

		IDevice BridgeDevice { get; set; }
	}

	public interface IController : IIPv4Device, IEvvofenViewModelBase, IModelParser<VacsController>
	{
		IVacs ParentSystem { get; }

		Int32 ID { get; }

		AnnouncementControllerType Type { get; }

		String Description { get; set; }

		String IP { get; set; }

		IPAddress TypedIP { get; }

		Boolean IsMe { get; }
	}

	public interface IPrimaryController : IController
	{
		/// <summary>
		/// Range(1, 2048) accepts 1 through 2048 inclusive, so 0 and 2049 both fail validation.
		/// </summary>
		[IntegerField]
		[SmallField]
		[Range(1, 2048)]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "SystemNumber")]
		[AsyncPropertyChangedWaitForConnect]
		Int32 SystemNumber { get; set; }
	}

	/// <summary>
	/// ParentSystem arrives through both IController and IBridgeDeviceOwner, so reading it through
	/// an IRemoteVacsController reference is ambiguous to the compiler; cast to one base first. The
	/// same holds for IRemote5400Controller.
	/// </summary>
	public interface IRemoteVacsController : IRtpTransmitterOwner, IPrimaryController, IBridgeDeviceOwner
	{
		/// <summary>
		/// This RemoteTx is nullable, whereas IAcsController.RemoteTx is a plain Int32.
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "RemoteTx")]
		Int32? RemoteTx { get; set; }

		[Display(ResourceType = typeof(ApplicationStrings), Name = "Lifeline")]
		[StandaloneField]
		[VisibilityControlled("HasLifeline")]
		Int32? LifelineID { get; set; }

		/// <summary>
		/// This is typed as the concrete VacsLifeline class, while ILocalVacsController uses the
		/// IVacsLifeline interface for the same member name.
		/// </summary>
		VacsLifeline LifelineSystem { get; set; }

		[Hidden]
		IEnumerable<IDevice> SystemDeviceList { get; }

		[Display(ResourceType = typeof(Resources.ApplicationStrings), Name = "HasAudioBuses")]
		[VisibilityControlled("CanHaveBridgeDevice")]
		[AsyncPropertyChangedWaitForConnect]
		Boolean HasAudioBuses { get; }

		/// <summary>
		/// The unsigned bus number, the candidate list BusEntries and the chosen AudioBus are
		/// separate members; the interface itself does not link the number to the entry.
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "AudioBusNumber")]
		[StandaloneField]
		[VisibilityControlled("HasAudioBusEntries")]
		UInt32? AudioBusNumber { get; set; }

		[Hidden]
		IEnumerable<IAudioBusEntry> BusEntries { get; }

		[Display(ResourceType = typeof(ApplicationStrings), Name = "AudioBus")]
		[VisibilityControlled("HasBusEntries")]
		[SmallField]
		[StandaloneField]
		IAudioBusEntry AudioBus { get; set; }
	}

	public interface IBridgeDeviceOwner
	{
		IVacs ParentSystem
		{
			[Hidden]
			get;
		}

		[SelfRefresh]
		[Hidden]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "AudioTransportType")]
		AudioTransportType AudioTransport { get; set; }

		/// <summary>
		/// Both the nullable ID and the device object are settable, and the interface does not tie
		/// one to the other.
		/// </summary>
		[SmallField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "BridgeDevice")]
		[VisibilityControlled("HasBridgeDevice")]
		[AsyncPropertyChangedWaitForConnect]
		Int32? BridgeDeviceID { get; set; }

		[VisibilityControlled("CanHaveBridgeDevice")]
		[IfOwnerHasChanged("ParentSystem")]
		[GenerateDisplayValueChoice]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "BridgeDevice")]
		IDevice BridgeDevice { get; set; }

		[Hidden]
		Boolean CanHaveBridgeDevice { get; }
	}

	public interface IRemote5400Controller : IRtpTransmitterOwner, IPrimaryController, IBridgeDeviceOwner
	{
		/// <summary>
		/// Unlike Netmask and Gateway on ILocalVacsController, this IpAddress attribute sets no
		/// Required flag.
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "LifeLineIp")]
		[IpAddress]
		String LifelineIpAddress { get; set; }

		[Hidden]
		IPAddress TypedLifelineIpAddress { get; }
	}

	/// <summary>
	/// This derives from IController rather than IPrimaryController, so it has no SystemNumber. It
	/// repeats the bridge-device and audio-bus members instead of inheriting IBridgeDeviceOwner.
	/// </summary>
	public interface IRemote8000Controller : IController
	{
		[Hidden]
		[SmallField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "SystemDevices")]
		IEnumerable<IDevice> SystemDeviceList { get; }

		[SmallField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "BridgeDevice")]
		[VisibilityControlled("HasBridgeDevice")]
		Int32? BridgeDeviceID { get; set; }

		[VisibilityControlled("CanHaveBridgeDevice")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "BridgeDevice")]
		IDevice BridgeDevice { get; set; }

		[Display(ResourceType = typeof(ApplicationStrings), Name = "AudioBusNumber")]
		[StandaloneField]
		[VisibilityControlled("HasAudioBusEntries")]
		UInt32? AudioBusNumber { get; set; }

		[Hidden]
		IEnumerable<IAudioBusEntry> BusEntries { get; }

		[Display(ResourceType = typeof(ApplicationStrings), Name = "AudioBus")]
		[VisibilityControlled("HasBusEntries")]
		[SmallField]
		[StandaloneField]
		IAudioBusEntry AudioBus { get; set; }
	}

	/// <summary>
	/// This is the widest contract: network, SMTP, DHCP range, bus router and priority settings,
	/// plus the members of IAudioBusEntryOwner, IRtpTransmitterOwner, ITtsVoiceOwner and
	/// IDeviceOwner.
	/// </summary>
	public interface ILocalVacsController : IAudioBusEntryOwner, IRtpTransmitterOwner, IPrimaryController, ITtsVoiceOwner, IDeviceOwner
	{
		[Hidden]
		IEnumerable<string> DiscoveredIpAddresses
		{
			get; set;
		}

		[IfOwnerHasChanged("ParentSystem")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "NetworkNetmask")]
		[IpAddress(Required = true)]
		String Netmask { get; set; }

		[IfOwnerHasChanged("ParentSystem")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Gateway")]
		[IpAddress(Required = true)]
		String Gateway { get; set; }

		/// <summary>
		/// Broadcast, SoundCardIP and SoundCardIP2 have only getters here, so no caller can assign
		/// them through this interface.
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Broadcast")]
		[SmallField]
		String Broadcast { get; }

		[VisibilityControlled("IsUsingSoundCardIP")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "SoundCardIP")]
		[SmallField]
		String SoundCardIP { get; }

		[VisibilityControlled("IsUsingSoundCardIP2")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "SoundCardIP2")]
		[SmallField]
		String SoundCardIP2 { get; }

		[VisibilityControlled("Is1200Enabled")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "VacsIs1200")]
		[AsyncPropertyChangedWaitForConnect]
		Boolean Is1200 { get; set; }

		/// <summary>
		/// Range(0, 8) allows nine slots, 0 through 8. DefaultValue(0) is only metadata and does
		/// not itself assign the property.
		/// </summary>
		[VisibilityControlled("Is1200Enabled")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "CalibrationSlot")]
		[IntegerField]
		[ShortField]
		[Range(0, 8)]
		[UseToNotNullConverter]
		[DefaultValue(0)]
		[IfOwnerHasChanged("IsLocalVacs")]
		Int32 CalibrationTake { get; set; }

		/// <summary>
		/// DefaultValue("Default") describes a default but does not set one, so the value still has
		/// to be assigned.
		/// </summary>
		[NotNull]
		[RequiredLettersNumbersUnderscore]
		[XarLCDPasswordStringLength]
		[DefaultValue("Default")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Password")]
		[ShortField]
		[IfOwnerHasChanged("HasLCDPassword")]
		String LCDPassword { get; set; }

		[Display(ResourceType = typeof(ApplicationStrings), Name = "IgnoreTitanMonitorTest")]
		[VisibilityControlled("CanIgnoreTitanMonitorTest")]
		[AsyncPropertyChangedWaitForConnect]
		Boolean IgnoreTitanMonitorTest { get; set; }

		/// <summary>
		/// Range(1, UInt32.MaxValue) mixes an int and a uint, so C# picks RangeAttribute's double
		/// overload. The accepted span is 1 through 4294967295, which for a UInt32 rejects only 0.
		/// </summary>
		[IntegerField]
		[Range(1, UInt32.MaxValue)]
		[SmallField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "WCFPort")]
		[AsyncPropertyChangedWaitForConnect]
		UInt32 WCFPort { get; set; }

		[Display(ResourceType = typeof(ApplicationStrings), Name = "SmtpServer")]
		[MediumField]
		[DefaultValue("")]
		[AsyncPropertyChangedWaitForConnect]
		String SmtpServer { get; set; }

		[Display(ResourceType = typeof(ApplicationStrings), Name = "FromEmailAddress")]
		[MediumField]
		[EmailAddress]
		[AsyncPropertyChangedWaitForConnect]
		String FromEmailAddress { get; set; }

		[Display(ResourceType = typeof(ApplicationStrings), Name = "SmtpUserName")]
		[MediumField]
		[DefaultValue("")]
		[AsyncPropertyChangedWaitForConnect]
		String SmtpUserName { get; set; }

		[Display(ResourceType = typeof(ApplicationStrings), Name = "SmtpPassword")]
		[MediumField]
		[DefaultValue("")]
		[AsyncPropertyChangedWaitForConnect]
		String SmtpPassword { get; set; }

		/// <summary>
		/// UInt16.MaxValue converts implicitly to int, so this uses the int overload and accepts 0
		/// through 65535, with 25 as the described default.
		/// </summary>
		[NotNull]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "SmtpPort")]
		[IntegerField]
		[Range(0, UInt16.MaxValue)]
		[DefaultValue(25)]
		[SmallField]
		[AsyncPropertyChangedWaitForConnect]
		Int32 SmtpPort { get; set; }

		[Display(ResourceType = typeof(ApplicationStrings), Name = "AasManagerIP")]
		[IpAddress]
		[DefaultValue("")]
		[AsyncPropertyChangedWaitForConnect]
		String AASManagerIP { get; set; }

		/// <summary>
		/// Each DHCP bound is validated as an address on its own; no attribute here relates the low
		/// bound to the high one.
		/// </summary>
		[IpAddress]
		[StandaloneField]
		[IfOwnerHasChanged("IsXarVac")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "DHCPLowRange")]
		String DhcpLowRange { get; set; }

		[IpAddress]
		[StandaloneField]
		[IfOwnerHasChanged("IsXarVac")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "DHCPHighRange")]
		String DhcpHighRange { get; set; }

		[Hidden]
		[IfOwnerHasChanged("IsLocalVacs")]
		[VisibilityControlled("HasSystemLifelines")]
		[SmallField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Lifeline")]
		Int32? LifelineID { get; set; }

		[Hidden]
		IEnumerable<IController> Controllers { get; }

		/// <summary>
		/// VacsLifeline.PushTakesAndConfig is true only when this property holds that same lifeline
		/// object.
		/// </summary>
		[Hidden]
		IVacsLifeline LifelineSystem { get; set; }

		[Hidden]
		Boolean KillLifeline { get; set; }

		[Hidden]
		Boolean UseMulti500R { get; set; }

		/// <summary>
		/// All of the vacs' devices
		/// </summary>
		[Hidden]
		IEnumerable<IDevice> SystemDevices { get; }

		#region Bus router stuff - applies to all vacs except 5401

		/// <summary>
		/// A router for stereo TSD 314 and PTSD
		/// </summary>
		[Hidden]
		Int32? BusRouterDeviceID { get; set; }

		/// <summary>
		/// A router for stereo TSD 314 and PTSD
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "BusRouter")]
		[VisibilityControlled("WantsBusRouter")]
		[IfOwnerHasChanged("ParentSystem")]
		[AsyncPropertyChangedWaitForConnect]
		IDevice BusRouter { get; set; }

		#endregion

		/// <summary>
		/// Priority attributes for local bus touches
		/// </summary>
		[Hidden]
		Int32? LocalBusPriorityID { get; set; }

		/// <summary>
		/// Priority attributes for all touches created at the system level
		/// </summary>
		[Hidden]
		IEnumerable<IAnnouncementClass> AnnouncementClasses { get; }

		/// <summary>
		/// Priority attributes for local bus touches
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "PriorityLocal")]
		[VisibilityControlled("MustHaveAnnouncementClasses")]
		[SmallField]
		IAnnouncementClass LocalBusPriority
		{
			get; set;
		}

		/// <summary>
		/// Priority attributes for remote touches
		/// </summary>
		[Hidden]
		Int32? RemoteBusPriorityID { get; set; }

		/// <summary>
		/// Priority attributes for remote touches
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "PriorityRemote")]
		[VisibilityControlled("MustHaveAnnouncementClasses")]
		[SmallField]
		IAnnouncementClass RemoteBusPriority { get; set; }

		/// <summary>
		/// Priority attributes for tone schedules
		/// </summary>
		[Hidden]
		Int32? ToneSchedulePriorityID { get; set; }

		/// <summary>
		/// Priority attributes for tone schedules
		/// </summary>
		[IfOwnerHasChanged("ParentSystem")]
		[VisibilityControlled("MustHaveAnnouncementClasses")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ToneSchedulePriority")]
		[SmallField]
		IAnnouncementClass ToneSchedulePriority { get; set; }

		/// <summary>
		/// The visibility condition names HasPriorities, which this interface does not declare.
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "UseUnicastReports")]
		[VisibilityControlled("HasPriorities")]
		Boolean UnicastAnnouncementReport { get; set; }

		/// <summary>
		/// RangeAttribute treats null as valid, so an unset number passes. A set value must be 1
		/// through 65535.
		/// </summary>
		[Hidden]
		[IntegerField]
		[Range(1, UInt16.MaxValue)]
		Nullable<Int32> TelephoneMicNumber
		{
			get; set;
		}
	}

	public interface IVacsLifeline : IController, IDeviceOwner
	{
		/// <summary>
		/// VacsLifeline parses this text into TypedCobranetDeviceIP and yields null when the text
		/// is missing or malformed.
		/// </summary>
		[VisibilityControlled("IsCobranet")]
		[IpAddress]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "CobranetDeviceIP")]
		[IfOwnerHasChanged("ParentSystem")]
		String CobranetDeviceIP { get; set; }

		/// <summary>
		/// This is read-only. VacsLifeline computes it from the local system's LifelineSystem
		/// instead of storing it.
		/// </summary>
		[Hidden]
		Boolean PushTakesAndConfig { get; }

		[Hidden]
		IPAddress TypedCobranetDeviceIP { get; }
	}
}
