namespace Evvofen.ObvoRa.Types
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.Linq;

	/// <summary>
	/// Action destination types.
	/// </summary>
	public enum ActionDestinationTypes
	{
		/// <summary>
		/// Play to zones
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Zone")]
		Zone = 0,

		/// <summary>
		/// Prompt for zones
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "PromptForZone")]
		PromptForZone = 1,

		/// <summary>
		/// Play to groups
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ZoneGroup")]
		ZoneGroup = 2,

		/// <summary>
		/// Prompt for groups
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "PromptForZoneGroup")]
		PromptForZoneGroup = 3,

		/// <summary>
		/// Prompt for access code
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "PromptForRoomNumber")]
		PromptForAccessCode = 4,

		UserDevice = 5,

		// Members the configuration objects use, added after the existing numbers.
		Abbreviated = 6,
		Group = 7,
		IndividualStations = 8,
		LiveMic = 9,
		MicPage = 10,
		Pages = 11,
		PromptForZones = 12,
		ZoneGroups = 13,
		Zones = 14,
		dtAccessCode = 15,
		dtZone = 16,
		dtZoneGroup = 17,
	}

	/// <summary>
	/// Ambient mode
	/// </summary>
	public enum AmbientMode
	{
		/// <summary>
		/// Fixed
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Fixed")]
		Fixed = 0,

		/// <summary>
		/// Automatic
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Automatic")]
		Automatic = 1,

		/// <summary>
		/// Slaved
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Slaved")]
		Slaved = 2,

		// Members the configuration objects use, added after the existing numbers.
		Adapt = 3,
		CloneExisting = 4,
	}

	/// <summary>
	/// ALX Values
	/// </summary>
	public enum ALXType
	{
		/// <summary>
		/// 4 Event types
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ALX4")]
		ALX4,
		/// <summary>
		/// 8 Event types
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ALX8")]
		ALX8,
		/// <summary>
		/// 16 Event types
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ALX16")]
		ALX16,
		/// <summary>
		/// 24 Event types
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ALX24")]
		ALX24,
		/// <summary>
		/// 32 Event types
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ALX32")]
		ALX32,
		/// <summary>
		/// 40 Event types
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ALX40")]
		ALX40,
		/// <summary>
		/// 48 Event types
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ALX48")]
		ALX48,
	}

	/// <summary>
	/// Amp types
	/// </summary>
	public enum AmpTypes
	{
		/// <summary>
		/// None
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "None")]
		None = 0,

		/// <summary>
		/// Single channel
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "SingleChannel")]
		SingleChannel,

		/// <summary>
		/// Dual channel
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "DualChannel")]
		DualChannel,

		/// <summary>
		/// Dual channel line driver
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "DualChannelLineDriver")]
		DualChannelLineDriver,

		/// <summary>
		/// 3-channel amplifier
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "T302")]
		T302,

		/// <summary>
		/// 6-channel amplifier
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "T602")]
		T602,

		/// <summary>
		/// 12-channel amplifier
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "T1202")]
		T1202,

		/// <summary>
		/// T2LD has no explicit value, so it takes the next number after T1202. Counting from None
		/// = 0, that makes it 7. Every member after None is numbered by its position, so inserting
		/// or reordering a member changes the stored number of each one after it. The Display Name
		/// "T2LD" must match a string on ApplicationStrings, or the display name cannot be
		/// resolved.
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "T2LD")]
		T2LD,

		// Members the configuration objects use, added after the existing numbers.
		InputMono = 8,
		StereoVirtual = 9,
	}

	/// <summary>
	/// Action types.
	/// </summary>
	public enum ActionTypes
	{
		/// <summary>
		/// Unused
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Unused")]
		Unused = 0,

		/// <summary>
		/// Play delayed
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Delayed")]
		Delayed,

		/// <summary>
		/// Play event tone
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Event")]
		Event,

		/// <summary>
		/// Set fault condition
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "FaultSet")]
		FaultSet,

		/// <summary>
		/// Clear fault condition
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "FaultClear")]
		FaultClear,

		/// <summary>
		/// Intercom
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Intercom")]
		Intercom,

		/// <summary>
		/// Play live
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Live")]
		Live,

		/// <summary>
		/// Play live from alternate source
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "LiveFromAlternateSource")]
		LiveFromAlternateSource,

		/// <summary>
		/// Play live or delayed on an alternate source
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "LiveOrDelayedFromAlternateSource")]
		LiveOrDelayedFromAlternateSource,

		/// <summary>
		/// Play delayed from alternate source
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "DelayedFromAlternateSource")]
		DelayedFromAlternateSource,

		/// <summary>
		/// Play live or delayed if not already active
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "LiveOrDelayed")]
		LiveOrDelayed,

		/// <summary>
		/// Monitor
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Monitor")]
		Monitor,

		/// <summary>
		/// Mute
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Mute")]
		Mute,

		/// <summary>
		/// Mute all
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "MuteAll")]
		MuteAll,

		/// <summary>
		/// Play pre-recorded announcements
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Prerecorded")]
		Prerecorded,

		/// <summary>
		/// Play pre-recorded announcement in combination with custom voice announcements
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "PrerecordedCustom")]
		PrerecordedCustom,

		/// <summary>
		/// Record take
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "RecordTake")]
		RecordTake,

		/// <summary>
		/// SMS
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "SMS")]
		SMS,

		/// <summary>
		/// Stop announcement
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "StopAnnc")]
		StopAnnc,

		/// <summary>
		/// TTS
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "TTS")]
		TTS,

		/// <summary>
		/// Play a visual message on the zone server
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "PlayVisualMessage")]
		VisualAlert,

		/// <summary>
		/// Activate entry code
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ActivateEntryCode")]
		ActivateEntryCode,

		/// <summary>
		/// Acknowledge event
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "AcknowledgeEvent")]
		AcknowledgeEvent,

		/// <summary>
		/// Activate global action zones
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ActivateGlobalActionZones")]
		ActivateGlobalActionZones,

		/// <summary>
		/// Deactivate global action zones
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "DeactivateGlobalActionZones")]
		DeactivateGlobalActionZones,

		/// <summary>
		/// Secure Mics
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "SecureMics")]
		SecureMics,

		Sign,

		Switch,

		// Members the configuration objects use, added after the existing numbers.
		ACInnovationsGAILivePlayback = 28,
		ACInnovationsGAIPlayback = 29,
		AddConference = 30,
		Alert = 31,
		Button = 32,
		ButtonIntercom = 33,
		ButtonMonitor = 34,
		ClearFault = 35,
		CustomLiveMicPlayback = 36,
		Definition = 37,
		DialToStation = 38,
		Email = 39,
		ExtAnnouncement = 40,
		FD = 41,
		Fault = 42,
		FaultSend = 43,
		GAILivePlayback = 44,
		GAIPlayback = 45,
		GlobalAllCall = 46,
		LiveMessageAnnouncement = 47,
		LiveMicPlayback = 48,
		LiveSpeakerPageByStation = 49,
		LogicStateGroupCallActivation = 50,
		MAS = 51,
		MonitorStationAll = 52,
		MusicOff = 53,
		MusicPage = 54,
		None = 55,
		NotSet = 56,
		OnOff = 57,
		OneAudioVisual = 58,
		PlayTakeSlot = 59,
		PlayVacsFilesScheduled = 60,
		Record = 61,
		RecordTakeSlot = 62,
		RecordedMessageAnnouncement = 63,
		RunEvent = 64,
		SecondaryArbitratedMicrophone = 65,
		SendVisualMessage = 66,
		SilentConference = 67,
		SpeakerPage = 68,
		StartGlobalAction = 69,
		StopAlarm = 70,
		StopGlobalAction = 71,
		TTSMessageAnnouncement = 72,
		TextToSpeech = 73,
		UPSLiveMicPlayback = 74,
		calltrigger = 75,
		camera = 76,
		Undefined = 77,
	}

	/// <summary>
	/// Announcement controller types.
	/// </summary>
	public enum AnnouncementControllerType
	{
		/// <summary>
		/// ObvoRa Edu
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ObvoRaEdu")]
		LanCom,

		/// <summary>
		/// vACS
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "vACS")]
		vACS,

		/// <summary>
		/// ACS
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ACS")]
		ACS,

		/// <summary>
		/// ACS Lifeline
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "ACSLifeline")]
		ACSLifeline,

		/// <summary>
		/// vACS Lifeline
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "vACSLifeline")]
		vACSLifeline,

		/// <summary>
		/// Remote 800
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Remote800")]
		Remote8000,

		/// <summary>
		/// En5400 Series
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "EN5400Series")]
		EN5400,

		StandaloneUplinkFacility,

		StandaloneDownlinkFacility,

		// Members the configuration objects use, added after the existing numbers.
		Acs = 9,
		AcsLifeline = 10,
		Lifeline = 11,
		LocalController = 12,
		REMOTE_5400 = 13,
		REMOTE_8000 = 14,
		Remote = 15,
		Remote5400 = 16,
		VacsLifeline = 17,
	}

	/// <summary>
	/// Audio feed types.
	/// </summary>
	[Flags]
	public enum AudioFeedType
	{
		/// <summary>
		/// None
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "None")]
		None = 0,

		/// <summary>
		/// Background music
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Bgm")]
		BGM = 1,

		/// <summary>
		/// SoundMasking
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "SoundMasking")]
		[Obsolete("We aren't using soundmasking yet")]
		SoundMasking = 2,

		/// <summary>
		/// Analog in
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "AnalogIn")]
		AnalogIn = 4,

		/// <summary>
		/// Cobranet in
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "CobranetIn")]
		CobranetIn = 8,

		/// <summary>
		/// VoIP out
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "VoipOut")]
		VoipOut = 16,

		/// <summary>
		/// Cobranet out
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "CobranetOut")]
		CobranetOut = 32,

		/// <summary>
		/// VoIP in
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "VoipIn")]
		VoipIn = 64,

		/// <summary>
		/// Analog out
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "AnalogOut")]
		AnalogOut = 128,

		/// <summary>
		/// Dante Audio In
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "DanteIn")]
		DanteIn = 256,

		/// <summary>
		/// Dante Audio Out
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "DanteOut")]
		DanteOut = 512,

		// Members the configuration objects use, added after the existing numbers.
		Analog = 1024,
		BGM_1 = 2048,
		BGM_2 = 4096,
		Bgm = 8192,
		Cobranet = 16384,
		Dante = 32768,
		External_BGM = 65536,
		Ip = 131072,
		MicrophoneZone = 262144,
		No_Feed = 524288,
		Other_BGM = 1048576,
		RequiresBgmFeed = 2097152,
	}

	/// <summary>
	/// Audio transport types.
	/// </summary>
	public enum AudioTransportType
	{
		/// <summary>
		/// Cobranet
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Cobranet")]
		CNet = 0,

		/// <summary>
		/// RTP
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "RTP")]
		RTP,

		/// <summary>
		/// DigitalAudioBus
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "DigitalAudioBus")]
		DigitalAudioBus,

		/// <summary>
		/// Unicast RTP
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "UnicastRTP")]
		UnicastRtp,

		/// <summary>
		/// Dante audio networking
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "Dante")]
		Dante,

		/// <summary>
		/// Dante Direct
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "DanteDirect")]
		DanteDirect,

		/// <summary>
		/// Cobranet and Dante parsing
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "CobranetDante")]
		DAB1100_CD,

		// Members the configuration objects use, added after the existing numbers.
		AoIP = 7,
		AudioBus = 8,
		COBRANET = 9,
		Cobranet = 10,
		CobranetBridge = 11,
		DAC = 12,
		DanteBridge = 13,
		DanteCobranet = 14,
		EVVOFEN = 15,
		Remote5400 = 16,
		Spirit = 17,
		Tunneled = 18,
	}
}
