// The first commit lacks this resource class and its .resx; written in the form the ResX
// generator gives, with one property per key the configuration objects use.
namespace Evvofen.ObvoRa.ConfigurationObjects.Resources {
    using System.Globalization;
    using System.Resources;

    public class ApplicationStrings {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager {
            get {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings", typeof(ApplicationStrings).Assembly);
                return resourceMan;
            }
        }

        public static CultureInfo Culture { get; set; }

        public static string AASManagerIP {
            get { return ResourceManager.GetString("AASManagerIP", Culture); }
        }

        public static string AasManagerIP {
            get { return ResourceManager.GetString("AasManagerIP", Culture); }
        }

        public static string AcceptBlindRegistration {
            get { return ResourceManager.GetString("AcceptBlindRegistration", Culture); }
        }

        public static string AccessCodeEntryPrompt {
            get { return ResourceManager.GetString("AccessCodeEntryPrompt", Culture); }
        }

        public static string Actions {
            get { return ResourceManager.GetString("Actions", Culture); }
        }

        public static string AlertImageCategory {
            get { return ResourceManager.GetString("AlertImageCategory", Culture); }
        }

        public static string AlertImageChoices {
            get { return ResourceManager.GetString("AlertImageChoices", Culture); }
        }

        public static string AlertImages {
            get { return ResourceManager.GetString("AlertImages", Culture); }
        }

        public static string AnnouncementClass {
            get { return ResourceManager.GetString("AnnouncementClass", Culture); }
        }

        public static string AudioBus {
            get { return ResourceManager.GetString("AudioBus", Culture); }
        }

        public static string AudioBusEntries {
            get { return ResourceManager.GetString("AudioBusEntries", Culture); }
        }

        public static string AudioBusNumber {
            get { return ResourceManager.GetString("AudioBusNumber", Culture); }
        }

        public static string AudioBusRouter {
            get { return ResourceManager.GetString("AudioBusRouter", Culture); }
        }

        public static string AudioTransport {
            get { return ResourceManager.GetString("AudioTransport", Culture); }
        }

        public static string AudioTransportType {
            get { return ResourceManager.GetString("AudioTransportType", Culture); }
        }

        public static string AuthUsername {
            get { return ResourceManager.GetString("AuthUsername", Culture); }
        }

        public static string AuthenticateAllPackets {
            get { return ResourceManager.GetString("AuthenticateAllPackets", Culture); }
        }

        public static string AuthenticateCalls {
            get { return ResourceManager.GetString("AuthenticateCalls", Culture); }
        }

        public static string Authentication {
            get { return ResourceManager.GetString("Authentication", Culture); }
        }

        public static string BackupAmpInstalled {
            get { return ResourceManager.GetString("BackupAmpInstalled", Culture); }
        }

        public static string BackupIPAddress {
            get { return ResourceManager.GetString("BackupIPAddress", Culture); }
        }

        public static string BackupPbxProxy {
            get { return ResourceManager.GetString("BackupPbxProxy", Culture); }
        }

        public static string Basic {
            get { return ResourceManager.GetString("Basic", Culture); }
        }

        public static string BridgeDevice {
            get { return ResourceManager.GetString("BridgeDevice", Culture); }
        }

        public static string Broadcast {
            get { return ResourceManager.GetString("Broadcast", Culture); }
        }

        public static string BroadcastIP {
            get { return ResourceManager.GetString("BroadcastIP", Culture); }
        }

        public static string BusRouter {
            get { return ResourceManager.GetString("BusRouter", Culture); }
        }

        public static string CalibrationSlot {
            get { return ResourceManager.GetString("CalibrationSlot", Culture); }
        }

        public static string CallerIdIn {
            get { return ResourceManager.GetString("CallerIdIn", Culture); }
        }

        public static string CallerIdType {
            get { return ResourceManager.GetString("CallerIdType", Culture); }
        }

        public static string CannotSelectTemplateBasedOnPasswordIfUnlocked {
            get { return ResourceManager.GetString("CannotSelectTemplateBasedOnPasswordIfUnlocked", Culture); }
        }

        public static string CannotStartAnnouncementPrompt {
            get { return ResourceManager.GetString("CannotStartAnnouncementPrompt", Culture); }
        }

        public static string ChallengeRealm {
            get { return ResourceManager.GetString("ChallengeRealm", Culture); }
        }

        public static string ChallengeRealmType {
            get { return ResourceManager.GetString("ChallengeRealmType", Culture); }
        }

        public static string Chime {
            get { return ResourceManager.GetString("Chime", Culture); }
        }

        public static string CobraNetAmplifiersOptions {
            get { return ResourceManager.GetString("CobraNetAmplifiersOptions", Culture); }
        }

        public static string CobraNetMicStations {
            get { return ResourceManager.GetString("CobraNetMicStations", Culture); }
        }

        public static string CobranetDeviceIP {
            get { return ResourceManager.GetString("CobranetDeviceIP", Culture); }
        }

        public static string CobranetLineLevelAudioDevices {
            get { return ResourceManager.GetString("CobranetLineLevelAudioDevices", Culture); }
        }

        public static string Codec {
            get { return ResourceManager.GetString("Codec", Culture); }
        }

        public static string ControllerType {
            get { return ResourceManager.GetString("ControllerType", Culture); }
        }

        public static string ControllersSubsystems {
            get { return ResourceManager.GetString("ControllersSubsystems", Culture); }
        }

        public static string Count {
            get { return ResourceManager.GetString("Count", Culture); }
        }

        public static string DHCPHighRange {
            get { return ResourceManager.GetString("DHCPHighRange", Culture); }
        }

        public static string DHCPLowRange {
            get { return ResourceManager.GetString("DHCPLowRange", Culture); }
        }

        public static string DHCPRangeHighEnd {
            get { return ResourceManager.GetString("DHCPRangeHighEnd", Culture); }
        }

        public static string DHCPRangeLowEnd {
            get { return ResourceManager.GetString("DHCPRangeLowEnd", Culture); }
        }

        public static string DanteAmplifiersOptions {
            get { return ResourceManager.GetString("DanteAmplifiersOptions", Culture); }
        }

        public static string DanteMicStations {
            get { return ResourceManager.GetString("DanteMicStations", Culture); }
        }

        public static string Description {
            get { return ResourceManager.GetString("Description", Culture); }
        }

        public static string Devices {
            get { return ResourceManager.GetString("Devices", Culture); }
        }

        public static string DialOutAnncClassDescription {
            get { return ResourceManager.GetString("DialOutAnncClassDescription", Culture); }
        }

        public static string DialOutChimeDescription {
            get { return ResourceManager.GetString("DialOutChimeDescription", Culture); }
        }

        public static string DialOutMonitorToneDescription {
            get { return ResourceManager.GetString("DialOutMonitorToneDescription", Culture); }
        }

        public static string DialOutToneDescription {
            get { return ResourceManager.GetString("DialOutToneDescription", Culture); }
        }

        public static string DialoutTone {
            get { return ResourceManager.GetString("DialoutTone", Culture); }
        }

        public static string DialoutUserInactivityTimeoutSeconds {
            get { return ResourceManager.GetString("DialoutUserInactivityTimeoutSeconds", Culture); }
        }

        public static string DirectExtensions {
            get { return ResourceManager.GetString("DirectExtensions", Culture); }
        }

        public static string DisableRegister {
            get { return ResourceManager.GetString("DisableRegister", Culture); }
        }

        public static string DisableRtpAutoAdjust {
            get { return ResourceManager.GetString("DisableRtpAutoAdjust", Culture); }
        }

        public static string DisableTranscoding {
            get { return ResourceManager.GetString("DisableTranscoding", Culture); }
        }

        public static string DisableTransfer {
            get { return ResourceManager.GetString("DisableTransfer", Culture); }
        }

        public static string DisplayID {
            get { return ResourceManager.GetString("DisplayID", Culture); }
        }

        public static string DistinctTo {
            get { return ResourceManager.GetString("DistinctTo", Culture); }
        }

        public static string DtmfType {
            get { return ResourceManager.GetString("DtmfType", Culture); }
        }

        public static string Enable100Rel {
            get { return ResourceManager.GetString("Enable100Rel", Culture); }
        }

        public static string EnableDHCPServer {
            get { return ResourceManager.GetString("EnableDHCPServer", Culture); }
        }

        public static string EnableSessionTimers {
            get { return ResourceManager.GetString("EnableSessionTimers", Culture); }
        }

        public static string EnableSoa {
            get { return ResourceManager.GetString("EnableSoa", Culture); }
        }

        public static string EndpointGroups {
            get { return ResourceManager.GetString("EndpointGroups", Culture); }
        }

        public static string English {
            get { return ResourceManager.GetString("English", Culture); }
        }

        public static string ErrorMustProvideAuthenticationUsername {
            get { return ResourceManager.GetString("ErrorMustProvideAuthenticationUsername", Culture); }
        }

        public static string ErrorMustProvidePassword {
            get { return ResourceManager.GetString("ErrorMustProvidePassword", Culture); }
        }

        public static string ErrorMustProvideUsername {
            get { return ResourceManager.GetString("ErrorMustProvideUsername", Culture); }
        }

        public static string ErrorOccurredPrompt {
            get { return ResourceManager.GetString("ErrorOccurredPrompt", Culture); }
        }

        public static string ErrorParams_MustBeFullyDefined {
            get { return ResourceManager.GetString("ErrorParams_MustBeFullyDefined", Culture); }
        }

        public static string Error_AtLeastOneSipExtensionWithOutgoingCallsMustBeDefined {
            get { return ResourceManager.GetString("Error_AtLeastOneSipExtensionWithOutgoingCallsMustBeDefined", Culture); }
        }

        public static string Error_CannotDialDirectOrPromptingExtensions {
            get { return ResourceManager.GetString("Error_CannotDialDirectOrPromptingExtensions", Culture); }
        }

        public static string Error_DhcpRangeOutOfOrder {
            get { return ResourceManager.GetString("Error_DhcpRangeOutOfOrder", Culture); }
        }

        public static string Error_MustProvideChallengeRealm {
            get { return ResourceManager.GetString("Error_MustProvideChallengeRealm", Culture); }
        }

        public static string Error_MustProvideDhcpEndRange {
            get { return ResourceManager.GetString("Error_MustProvideDhcpEndRange", Culture); }
        }

        public static string Error_MustProvideNumberToDial {
            get { return ResourceManager.GetString("Error_MustProvideNumberToDial", Culture); }
        }

        public static string Error_MustProvidePassword {
            get { return ResourceManager.GetString("Error_MustProvidePassword", Culture); }
        }

        public static string Error_MustProvideStartRange {
            get { return ResourceManager.GetString("Error_MustProvideStartRange", Culture); }
        }

        public static string Error_MustProvideUsername {
            get { return ResourceManager.GetString("Error_MustProvideUsername", Culture); }
        }

        public static string Error_NoDialoutConfigured {
            get { return ResourceManager.GetString("Error_NoDialoutConfigured", Culture); }
        }

        public static string Error_NoStarInNumbersToDial {
            get { return ResourceManager.GetString("Error_NoStarInNumbersToDial", Culture); }
        }

        public static string EventEntryPrompt {
            get { return ResourceManager.GetString("EventEntryPrompt", Culture); }
        }

        public static string EventInitiatedPrompt {
            get { return ResourceManager.GetString("EventInitiatedPrompt", Culture); }
        }

        public static string ExpireSeconds {
            get { return ResourceManager.GetString("ExpireSeconds", Culture); }
        }

        public static string ExpiresMaxDeviation {
            get { return ResourceManager.GetString("ExpiresMaxDeviation", Culture); }
        }

        public static string Extension {
            get { return ResourceManager.GetString("Extension", Culture); }
        }

        public static string ExtensionDescription {
            get { return ResourceManager.GetString("ExtensionDescription", Culture); }
        }

        public static string ExtensionInContact {
            get { return ResourceManager.GetString("ExtensionInContact", Culture); }
        }

        public static string ExternalTitanMonitorTestConfig {
            get { return ResourceManager.GetString("ExternalTitanMonitorTestConfig", Culture); }
        }

        public static string ForceExpiresSeconds {
            get { return ResourceManager.GetString("ForceExpiresSeconds", Culture); }
        }

        public static string Format {
            get { return ResourceManager.GetString("Format", Culture); }
        }

        public static string French {
            get { return ResourceManager.GetString("French", Culture); }
        }

        public static string Friday {
            get { return ResourceManager.GetString("Friday", Culture); }
        }

        public static string FromDomain {
            get { return ResourceManager.GetString("FromDomain", Culture); }
        }

        public static string FromEmailAddress {
            get { return ResourceManager.GetString("FromEmailAddress", Culture); }
        }

        public static string FromUser {
            get { return ResourceManager.GetString("FromUser", Culture); }
        }

        public static string Gateway {
            get { return ResourceManager.GetString("Gateway", Culture); }
        }

        public static string German {
            get { return ResourceManager.GetString("German", Culture); }
        }

        public static string GoodbyePrompt {
            get { return ResourceManager.GetString("GoodbyePrompt", Culture); }
        }

        public static string GreetingPrompt {
            get { return ResourceManager.GetString("GreetingPrompt", Culture); }
        }

        public static string HasAudioBuses {
            get { return ResourceManager.GetString("HasAudioBuses", Culture); }
        }

        public static string HoldTime {
            get { return ResourceManager.GetString("HoldTime", Culture); }
        }

        public static string ID {
            get { return ResourceManager.GetString("ID", Culture); }
        }

        public static string IPAddress {
            get { return ResourceManager.GetString("IPAddress", Culture); }
        }

        public static string Ignore183NoSdp {
            get { return ResourceManager.GetString("Ignore183NoSdp", Culture); }
        }

        public static string IgnoreTitanMonitorTest {
            get { return ResourceManager.GetString("IgnoreTitanMonitorTest", Culture); }
        }

        public static string InboundBypassMedia {
            get { return ResourceManager.GetString("InboundBypassMedia", Culture); }
        }

        public static string InboundCodecNegotiationStrategy {
            get { return ResourceManager.GetString("InboundCodecNegotiationStrategy", Culture); }
        }

        public static string InboundCodecPreferences {
            get { return ResourceManager.GetString("InboundCodecPreferences", Culture); }
        }

        public static string InboundForceMatchingUsername {
            get { return ResourceManager.GetString("InboundForceMatchingUsername", Culture); }
        }

        public static string InboundLateNegotiation {
            get { return ResourceManager.GetString("InboundLateNegotiation", Culture); }
        }

        public static string InboundProxyMedia {
            get { return ResourceManager.GetString("InboundProxyMedia", Culture); }
        }

        public static string InboundUseCallIdAsUuid {
            get { return ResourceManager.GetString("InboundUseCallIdAsUuid", Culture); }
        }

        public static string IncorrectPasswordPrompt {
            get { return ResourceManager.GetString("IncorrectPasswordPrompt", Culture); }
        }

        public static string IntercomMonitorEchoCancellationTime {
            get { return ResourceManager.GetString("IntercomMonitorEchoCancellationTime", Culture); }
        }

        public static string IntercomMonitorNoiseFloor {
            get { return ResourceManager.GetString("IntercomMonitorNoiseFloor", Culture); }
        }

        public static string InvalidEntryPrompt {
            get { return ResourceManager.GetString("InvalidEntryPrompt", Culture); }
        }

        public static string IpAddress {
            get { return ResourceManager.GetString("IpAddress", Culture); }
        }

        public static string KeyPress {
            get { return ResourceManager.GetString("KeyPress", Culture); }
        }

        public static string KillLifeline {
            get { return ResourceManager.GetString("KillLifeline", Culture); }
        }

        public static string Korean {
            get { return ResourceManager.GetString("Korean", Culture); }
        }

        public static string LCDPassword {
            get { return ResourceManager.GetString("LCDPassword", Culture); }
        }

        public static string Left {
            get { return ResourceManager.GetString("Left", Culture); }
        }

        public static string LifeLineIp {
            get { return ResourceManager.GetString("LifeLineIp", Culture); }
        }

        public static string Lifeline {
            get { return ResourceManager.GetString("Lifeline", Culture); }
        }

        public static string LifelineIp {
            get { return ResourceManager.GetString("LifelineIp", Culture); }
        }

        public static string LifelineSystem {
            get { return ResourceManager.GetString("LifelineSystem", Culture); }
        }

        public static string LocalBusPriority {
            get { return ResourceManager.GetString("LocalBusPriority", Culture); }
        }

        public static string LocalExtensions {
            get { return ResourceManager.GetString("LocalExtensions", Culture); }
        }

        public static string LocalSipIp {
            get { return ResourceManager.GetString("LocalSipIp", Culture); }
        }

        public static string LogicInputMicNumberC {
            get { return ResourceManager.GetString("LogicInputMicNumberC", Culture); }
        }

        public static string LogicMicNumber1C {
            get { return ResourceManager.GetString("LogicMicNumber1C", Culture); }
        }

        public static string LogicRelayDevices {
            get { return ResourceManager.GetString("LogicRelayDevices", Culture); }
        }

        public static string MacAddress {
            get { return ResourceManager.GetString("MacAddress", Culture); }
        }

        public static string Mandarin {
            get { return ResourceManager.GetString("Mandarin", Culture); }
        }

        public static string ManualRedirect {
            get { return ResourceManager.GetString("ManualRedirect", Culture); }
        }

        public static string MenuRepeatCount {
            get { return ResourceManager.GetString("MenuRepeatCount", Culture); }
        }

        public static string MessageUrl {
            get { return ResourceManager.GetString("MessageUrl", Culture); }
        }

        public static string Messages {
            get { return ResourceManager.GetString("Messages", Culture); }
        }

        public static string MicNumberC {
            get { return ResourceManager.GetString("MicNumberC", Culture); }
        }

        public static string MinimumSessionExpiresSeconds {
            get { return ResourceManager.GetString("MinimumSessionExpiresSeconds", Culture); }
        }

        public static string Minutes {
            get { return ResourceManager.GetString("Minutes", Culture); }
        }

        public static string Monday {
            get { return ResourceManager.GetString("Monday", Culture); }
        }

        public static string MonitoringTone {
            get { return ResourceManager.GetString("MonitoringTone", Culture); }
        }

        public static string MultipleRegistrations {
            get { return ResourceManager.GetString("MultipleRegistrations", Culture); }
        }

        public static string MustProvideKeyPress {
            get { return ResourceManager.GetString("MustProvideKeyPress", Culture); }
        }

        public static string MustProvideName {
            get { return ResourceManager.GetString("MustProvideName", Culture); }
        }

        public static string MustProvidePrompt {
            get { return ResourceManager.GetString("MustProvidePrompt", Culture); }
        }

        public static string Name {
            get { return ResourceManager.GetString("Name", Culture); }
        }

        public static string Netmask {
            get { return ResourceManager.GetString("Netmask", Culture); }
        }

        public static string NetworkNetmask {
            get { return ResourceManager.GetString("NetworkNetmask", Culture); }
        }

        public static string NonceTtlSeconds {
            get { return ResourceManager.GetString("NonceTtlSeconds", Culture); }
        }

        public static string Number {
            get { return ResourceManager.GetString("Number", Culture); }
        }

        public static string OptionPingIntervalSeconds {
            get { return ResourceManager.GetString("OptionPingIntervalSeconds", Culture); }
        }

        public static string OptionsPing {
            get { return ResourceManager.GetString("OptionsPing", Culture); }
        }

        public static string OutboundCodecPreferences {
            get { return ResourceManager.GetString("OutboundCodecPreferences", Culture); }
        }

        public static string OutboundProxy {
            get { return ResourceManager.GetString("OutboundProxy", Culture); }
        }

        public static string OutboundUseCallIdAsUuid {
            get { return ResourceManager.GetString("OutboundUseCallIdAsUuid", Culture); }
        }

        public static string Params_ScheduleDescription_Relative {
            get { return ResourceManager.GetString("Params_ScheduleDescription_Relative", Culture); }
        }

        public static string Params_ScheduledActionDescription_Daily {
            get { return ResourceManager.GetString("Params_ScheduledActionDescription_Daily", Culture); }
        }

        public static string Params_ScheduledActionDescription_Monthly {
            get { return ResourceManager.GetString("Params_ScheduledActionDescription_Monthly", Culture); }
        }

        public static string Params_ScheduledActionDescription_Weekly {
            get { return ResourceManager.GetString("Params_ScheduledActionDescription_Weekly", Culture); }
        }

        public static string Params_ScheduledActionDescription_Yearly {
            get { return ResourceManager.GetString("Params_ScheduledActionDescription_Yearly", Culture); }
        }

        public static string PassCalleeId {
            get { return ResourceManager.GetString("PassCalleeId", Culture); }
        }

        public static string Password {
            get { return ResourceManager.GetString("Password", Culture); }
        }

        public static string PasswordEntryPrompt {
            get { return ResourceManager.GetString("PasswordEntryPrompt", Culture); }
        }

        public static string PbxProxy {
            get { return ResourceManager.GetString("PbxProxy", Culture); }
        }

        public static string PlayCount {
            get { return ResourceManager.GetString("PlayCount", Culture); }
        }

        public static string PointType {
            get { return ResourceManager.GetString("PointType", Culture); }
        }

        public static string Priority {
            get { return ResourceManager.GetString("Priority", Culture); }
        }

        public static string PriorityLocal {
            get { return ResourceManager.GetString("PriorityLocal", Culture); }
        }

        public static string PriorityRemote {
            get { return ResourceManager.GetString("PriorityRemote", Culture); }
        }

        public static string Prompt {
            get { return ResourceManager.GetString("Prompt", Culture); }
        }

        public static string PromptingExtensions {
            get { return ResourceManager.GetString("PromptingExtensions", Culture); }
        }

        public static string Proxy {
            get { return ResourceManager.GetString("Proxy", Culture); }
        }

        public static string RTPTransmitters {
            get { return ResourceManager.GetString("RTPTransmitters", Culture); }
        }

        public static string Realm {
            get { return ResourceManager.GetString("Realm", Culture); }
        }

        public static string Receivers {
            get { return ResourceManager.GetString("Receivers", Culture); }
        }

        public static string RefreshRate {
            get { return ResourceManager.GetString("RefreshRate", Culture); }
        }

        public static string Register {
            get { return ResourceManager.GetString("Register", Culture); }
        }

        public static string RegisterTransport {
            get { return ResourceManager.GetString("RegisterTransport", Culture); }
        }

        public static string Registration {
            get { return ResourceManager.GetString("Registration", Culture); }
        }

        public static string RegistrationThreadFrequencySeconds {
            get { return ResourceManager.GetString("RegistrationThreadFrequencySeconds", Culture); }
        }

        public static string RegistrationTimeoutSeconds {
            get { return ResourceManager.GetString("RegistrationTimeoutSeconds", Culture); }
        }

        public static string RemoteBusPriority {
            get { return ResourceManager.GetString("RemoteBusPriority", Culture); }
        }

        public static string RemoteTx {
            get { return ResourceManager.GetString("RemoteTx", Culture); }
        }

        public static string RenegotiateCodecOnReinvite {
            get { return ResourceManager.GetString("RenegotiateCodecOnReinvite", Culture); }
        }

        public static string RepeatInterval {
            get { return ResourceManager.GetString("RepeatInterval", Culture); }
        }

        public static string Respond503OnBusy {
            get { return ResourceManager.GetString("Respond503OnBusy", Culture); }
        }

        public static string RetrySeconds {
            get { return ResourceManager.GetString("RetrySeconds", Culture); }
        }

        public static string RingingTimeoutSeconds {
            get { return ResourceManager.GetString("RingingTimeoutSeconds", Culture); }
        }

        public static string RtpIpAddress {
            get { return ResourceManager.GetString("RtpIpAddress", Culture); }
        }

        public static string Saturday {
            get { return ResourceManager.GetString("Saturday", Culture); }
        }

        public static string Schema {
            get { return ResourceManager.GetString("Schema", Culture); }
        }

        public static string Screens {
            get { return ResourceManager.GetString("Screens", Culture); }
        }

        public static string ScrollBox {
            get { return ResourceManager.GetString("ScrollBox", Culture); }
        }

        public static string Seconds {
            get { return ResourceManager.GetString("Seconds", Culture); }
        }

        public static string SendDisplayUpdate {
            get { return ResourceManager.GetString("SendDisplayUpdate", Culture); }
        }

        public static string SessionTimeoutSeconds {
            get { return ResourceManager.GetString("SessionTimeoutSeconds", Culture); }
        }

        public static string SignID {
            get { return ResourceManager.GetString("SignID", Culture); }
        }

        public static string SipConfigurationMode {
            get { return ResourceManager.GetString("SipConfigurationMode", Culture); }
        }

        public static string SipOptions {
            get { return ResourceManager.GetString("SipOptions", Culture); }
        }

        public static string SipTransportType {
            get { return ResourceManager.GetString("SipTransportType", Culture); }
        }

        public static string SlotAction {
            get { return ResourceManager.GetString("SlotAction", Culture); }
        }

        public static string SmtpPassword {
            get { return ResourceManager.GetString("SmtpPassword", Culture); }
        }

        public static string SmtpPort {
            get { return ResourceManager.GetString("SmtpPort", Culture); }
        }

        public static string SmtpServer {
            get { return ResourceManager.GetString("SmtpServer", Culture); }
        }

        public static string SmtpUserName {
            get { return ResourceManager.GetString("SmtpUserName", Culture); }
        }

        public static string SoundCardIP {
            get { return ResourceManager.GetString("SoundCardIP", Culture); }
        }

        public static string SoundCardIP2 {
            get { return ResourceManager.GetString("SoundCardIP2", Culture); }
        }

        public static string StunServer {
            get { return ResourceManager.GetString("StunServer", Culture); }
        }

        public static string Sunday {
            get { return ResourceManager.GetString("Sunday", Culture); }
        }

        public static string SystemDevices {
            get { return ResourceManager.GetString("SystemDevices", Culture); }
        }

        public static string SystemNumber {
            get { return ResourceManager.GetString("SystemNumber", Culture); }
        }

        public static string TalkPrompt {
            get { return ResourceManager.GetString("TalkPrompt", Culture); }
        }

        public static string TcpKeepAlive {
            get { return ResourceManager.GetString("TcpKeepAlive", Culture); }
        }

        public static string TelephoneMicNumber {
            get { return ResourceManager.GetString("TelephoneMicNumber", Culture); }
        }

        public static string TemplateNodes {
            get { return ResourceManager.GetString("TemplateNodes", Culture); }
        }

        public static string ThirdPartyDevices {
            get { return ResourceManager.GetString("ThirdPartyDevices", Culture); }
        }

        public static string Thursday {
            get { return ResourceManager.GetString("Thursday", Culture); }
        }

        public static string ToneSchedulePriority {
            get { return ResourceManager.GetString("ToneSchedulePriority", Culture); }
        }

        public static string Top {
            get { return ResourceManager.GetString("Top", Culture); }
        }

        public static string Transmitters {
            get { return ResourceManager.GetString("Transmitters", Culture); }
        }

        public static string Tuesday {
            get { return ResourceManager.GetString("Tuesday", Culture); }
        }

        public static string UnicastAnnouncementReport {
            get { return ResourceManager.GetString("UnicastAnnouncementReport", Culture); }
        }

        public static string Unknown {
            get { return ResourceManager.GetString("Unknown", Culture); }
        }

        public static string UnregisterOnOptionsFail {
            get { return ResourceManager.GetString("UnregisterOnOptionsFail", Culture); }
        }

        public static string UseMulti500RProtocol {
            get { return ResourceManager.GetString("UseMulti500RProtocol", Culture); }
        }

        public static string UseUnicastReports {
            get { return ResourceManager.GetString("UseUnicastReports", Culture); }
        }

        public static string UserDomain {
            get { return ResourceManager.GetString("UserDomain", Culture); }
        }

        public static string Username {
            get { return ResourceManager.GetString("Username", Culture); }
        }

        public static string VacsIs1200 {
            get { return ResourceManager.GetString("VacsIs1200", Culture); }
        }

        public static string Voices {
            get { return ResourceManager.GetString("Voices", Culture); }
        }

        public static string WCFPort {
            get { return ResourceManager.GetString("WCFPort", Culture); }
        }

        public static string WaitingOnHostPrompt {
            get { return ResourceManager.GetString("WaitingOnHostPrompt", Culture); }
        }

        public static string Wednesday {
            get { return ResourceManager.GetString("Wednesday", Culture); }
        }

        public static string Width {
            get { return ResourceManager.GetString("Width", Culture); }
        }

        public static string ZoneEntryPrompt {
            get { return ResourceManager.GetString("ZoneEntryPrompt", Culture); }
        }

        public static string ZoneGroupEntryPrompt {
            get { return ResourceManager.GetString("ZoneGroupEntryPrompt", Culture); }
        }

        public static string ZoneID {
            get { return ResourceManager.GetString("ZoneID", Culture); }
        }

        public static string errBadEntryCode {
            get { return ResourceManager.GetString("errBadEntryCode", Culture); }
        }

        public static string errBadEntryCodeRange {
            get { return ResourceManager.GetString("errBadEntryCodeRange", Culture); }
        }

        public static string errBadPassword {
            get { return ResourceManager.GetString("errBadPassword", Culture); }
        }

        public static string errDuplicateEntryCodes {
            get { return ResourceManager.GetString("errDuplicateEntryCodes", Culture); }
        }

        public static string errDuplicateGroupId {
            get { return ResourceManager.GetString("errDuplicateGroupId", Culture); }
        }

        public static string errEmptyZoneList {
            get { return ResourceManager.GetString("errEmptyZoneList", Culture); }
        }

        public static string errNoAbbreviation {
            get { return ResourceManager.GetString("errNoAbbreviation", Culture); }
        }

        public static string errNoAction {
            get { return ResourceManager.GetString("errNoAction", Culture); }
        }

        public static string errNoCommunity {
            get { return ResourceManager.GetString("errNoCommunity", Culture); }
        }

        public static string errNoDayOfMonth {
            get { return ResourceManager.GetString("errNoDayOfMonth", Culture); }
        }

        public static string errNoDayOfWeek {
            get { return ResourceManager.GetString("errNoDayOfWeek", Culture); }
        }

        public static string errNoDescription {
            get { return ResourceManager.GetString("errNoDescription", Culture); }
        }

        public static string errNoDeviceType {
            get { return ResourceManager.GetString("errNoDeviceType", Culture); }
        }

        public static string errNoEmailAddress {
            get { return ResourceManager.GetString("errNoEmailAddress", Culture); }
        }

        public static string errNoFaultDevice {
            get { return ResourceManager.GetString("errNoFaultDevice", Culture); }
        }

        public static string errNoFaultNumber {
            get { return ResourceManager.GetString("errNoFaultNumber", Culture); }
        }

        public static string errNoFaultType {
            get { return ResourceManager.GetString("errNoFaultType", Culture); }
        }

        public static string errNoInterval {
            get { return ResourceManager.GetString("errNoInterval", Culture); }
        }

        public static string errNoName {
            get { return ResourceManager.GetString("errNoName", Culture); }
        }

        public static string errNoPort {
            get { return ResourceManager.GetString("errNoPort", Culture); }
        }

        public static string errNoRemoteSystem {
            get { return ResourceManager.GetString("errNoRemoteSystem", Culture); }
        }

        public static string errNoStartTime {
            get { return ResourceManager.GetString("errNoStartTime", Culture); }
        }

        public static string errNoStopTime {
            get { return ResourceManager.GetString("errNoStopTime", Culture); }
        }

        public static string errNoTemplate {
            get { return ResourceManager.GetString("errNoTemplate", Culture); }
        }

        public static string errNoWeek {
            get { return ResourceManager.GetString("errNoWeek", Culture); }
        }

        public static string errRemoteZGID {
            get { return ResourceManager.GetString("errRemoteZGID", Culture); }
        }

        public static string errShortAbbreviation {
            get { return ResourceManager.GetString("errShortAbbreviation", Culture); }
        }

        public static string errUniquePassword {
            get { return ResourceManager.GetString("errUniquePassword", Culture); }
        }

        public static string errZoneGroupUnique {
            get { return ResourceManager.GetString("errZoneGroupUnique", Culture); }
        }

        public static string ttAASManIP {
            get { return ResourceManager.GetString("ttAASManIP", Culture); }
        }

        public static string ttAccessCodeEntryPrompt {
            get { return ResourceManager.GetString("ttAccessCodeEntryPrompt", Culture); }
        }

        public static string ttAudioTransport {
            get { return ResourceManager.GetString("ttAudioTransport", Culture); }
        }

        public static string ttBadFrameNumber {
            get { return ResourceManager.GetString("ttBadFrameNumber", Culture); }
        }

        public static string ttBlankingZoneGroupCannotBePresent {
            get { return ResourceManager.GetString("ttBlankingZoneGroupCannotBePresent", Culture); }
        }

        public static string ttBridgeDevice {
            get { return ResourceManager.GetString("ttBridgeDevice", Culture); }
        }

        public static string ttBroadcastIPAddress {
            get { return ResourceManager.GetString("ttBroadcastIPAddress", Culture); }
        }

        public static string ttCannotMixCobranetAndRtpDevices {
            get { return ResourceManager.GetString("ttCannotMixCobranetAndRtpDevices", Culture); }
        }

        public static string ttCannotStartAnnouncementPrompt {
            get { return ResourceManager.GetString("ttCannotStartAnnouncementPrompt", Culture); }
        }

        public static string ttDHCPRangeHighEnd {
            get { return ResourceManager.GetString("ttDHCPRangeHighEnd", Culture); }
        }

        public static string ttDHCPRangeLowEnd {
            get { return ResourceManager.GetString("ttDHCPRangeLowEnd", Culture); }
        }

        public static string ttDuplicateBundle {
            get { return ResourceManager.GetString("ttDuplicateBundle", Culture); }
        }

        public static string ttDuplicateDeviceHandle {
            get { return ResourceManager.GetString("ttDuplicateDeviceHandle", Culture); }
        }

        public static string ttDuplicateMicNumber {
            get { return ResourceManager.GetString("ttDuplicateMicNumber", Culture); }
        }

        public static string ttEnableDHCPServer {
            get { return ResourceManager.GetString("ttEnableDHCPServer", Culture); }
        }

        public static string ttErrorOccurredPrompt {
            get { return ResourceManager.GetString("ttErrorOccurredPrompt", Culture); }
        }

        public static string ttEventEntryPrompt {
            get { return ResourceManager.GetString("ttEventEntryPrompt", Culture); }
        }

        public static string ttEventInitiatedPrompt {
            get { return ResourceManager.GetString("ttEventInitiatedPrompt", Culture); }
        }

        public static string ttExternalTitanMonitorTest {
            get { return ResourceManager.GetString("ttExternalTitanMonitorTest", Culture); }
        }

        public static string ttGateway {
            get { return ResourceManager.GetString("ttGateway", Culture); }
        }

        public static string ttGoodbyePrompt {
            get { return ResourceManager.GetString("ttGoodbyePrompt", Culture); }
        }

        public static string ttGreetingPrompt {
            get { return ResourceManager.GetString("ttGreetingPrompt", Culture); }
        }

        public static string ttIPAddress {
            get { return ResourceManager.GetString("ttIPAddress", Culture); }
        }

        public static string ttIncorrectPasswordPrompt {
            get { return ResourceManager.GetString("ttIncorrectPasswordPrompt", Culture); }
        }

        public static string ttIntercomMonitorNoiseFloor {
            get { return ResourceManager.GetString("ttIntercomMonitorNoiseFloor", Culture); }
        }

        public static string ttInvalidChannelNumbers {
            get { return ResourceManager.GetString("ttInvalidChannelNumbers", Culture); }
        }

        public static string ttInvalidEntryPrompt {
            get { return ResourceManager.GetString("ttInvalidEntryPrompt", Culture); }
        }

        public static string ttKillLifeline {
            get { return ResourceManager.GetString("ttKillLifeline", Culture); }
        }

        public static string ttLCDPassword {
            get { return ResourceManager.GetString("ttLCDPassword", Culture); }
        }

        public static string ttLifelineIp {
            get { return ResourceManager.GetString("ttLifelineIp", Culture); }
        }

        public static string ttLifelineSystem {
            get { return ResourceManager.GetString("ttLifelineSystem", Culture); }
        }

        public static string ttLocalSipIp {
            get { return ResourceManager.GetString("ttLocalSipIp", Culture); }
        }

        public static string ttLockedExtensionWithNoWayToUnlock {
            get { return ResourceManager.GetString("ttLockedExtensionWithNoWayToUnlock", Culture); }
        }

        public static string ttNetmask {
            get { return ResourceManager.GetString("ttNetmask", Culture); }
        }

        public static string ttNoAnnouncementClass {
            get { return ResourceManager.GetString("ttNoAnnouncementClass", Culture); }
        }

        public static string ttNoArrivalsOrDepartures {
            get { return ResourceManager.GetString("ttNoArrivalsOrDepartures", Culture); }
        }

        public static string ttNoBackupDna {
            get { return ResourceManager.GetString("ttNoBackupDna", Culture); }
        }

        public static string ttNoCobraNetIP {
            get { return ResourceManager.GetString("ttNoCobraNetIP", Culture); }
        }

        public static string ttNoDevHandle {
            get { return ResourceManager.GetString("ttNoDevHandle", Culture); }
        }

        public static string ttNoEmailBody {
            get { return ResourceManager.GetString("ttNoEmailBody", Culture); }
        }

        public static string ttNoEmailList {
            get { return ResourceManager.GetString("ttNoEmailList", Culture); }
        }

        public static string ttNoEvent {
            get { return ResourceManager.GetString("ttNoEvent", Culture); }
        }

        public static string ttNoExtension {
            get { return ResourceManager.GetString("ttNoExtension", Culture); }
        }

        public static string ttNoFrameNumber {
            get { return ResourceManager.GetString("ttNoFrameNumber", Culture); }
        }

        public static string ttNoIP {
            get { return ResourceManager.GetString("ttNoIP", Culture); }
        }

        public static string ttNoLocalRtpPort {
            get { return ResourceManager.GetString("ttNoLocalRtpPort", Culture); }
        }

        public static string ttNoLocalSipPort {
            get { return ResourceManager.GetString("ttNoLocalSipPort", Culture); }
        }

        public static string ttNoLogicState {
            get { return ResourceManager.GetString("ttNoLogicState", Culture); }
        }

        public static string ttNoMacAddress {
            get { return ResourceManager.GetString("ttNoMacAddress", Culture); }
        }

        public static string ttNoMicNum {
            get { return ResourceManager.GetString("ttNoMicNum", Culture); }
        }

        public static string ttNoPollRate {
            get { return ResourceManager.GetString("ttNoPollRate", Culture); }
        }

        public static string ttNoPullup {
            get { return ResourceManager.GetString("ttNoPullup", Culture); }
        }

        public static string ttNoReceivers {
            get { return ResourceManager.GetString("ttNoReceivers", Culture); }
        }

        public static string ttNoRepeatInterval {
            get { return ResourceManager.GetString("ttNoRepeatInterval", Culture); }
        }

        public static string ttNoRtpTransmitters {
            get { return ResourceManager.GetString("ttNoRtpTransmitters", Culture); }
        }

        public static string ttNoScreens {
            get { return ResourceManager.GetString("ttNoScreens", Culture); }
        }

        public static string ttNoSipUser {
            get { return ResourceManager.GetString("ttNoSipUser", Culture); }
        }

        public static string ttNoStartRelay {
            get { return ResourceManager.GetString("ttNoStartRelay", Culture); }
        }

        public static string ttNoStartSign {
            get { return ResourceManager.GetString("ttNoStartSign", Culture); }
        }

        public static string ttNoStartZone {
            get { return ResourceManager.GetString("ttNoStartZone", Culture); }
        }

        public static string ttNoStopEntryCode {
            get { return ResourceManager.GetString("ttNoStopEntryCode", Culture); }
        }

        public static string ttNoTTSText {
            get { return ResourceManager.GetString("ttNoTTSText", Culture); }
        }

        public static string ttNoTTSVoice {
            get { return ResourceManager.GetString("ttNoTTSVoice", Culture); }
        }

        public static string ttNoTake {
            get { return ResourceManager.GetString("ttNoTake", Culture); }
        }

        public static string ttNoTakeList {
            get { return ResourceManager.GetString("ttNoTakeList", Culture); }
        }

        public static string ttNoTemplateLockOrAction {
            get { return ResourceManager.GetString("ttNoTemplateLockOrAction", Culture); }
        }

        public static string ttNoTotalRelays {
            get { return ResourceManager.GetString("ttNoTotalRelays", Culture); }
        }

        public static string ttNoTotalSigns {
            get { return ResourceManager.GetString("ttNoTotalSigns", Culture); }
        }

        public static string ttNoTotalZones {
            get { return ResourceManager.GetString("ttNoTotalZones", Culture); }
        }

        public static string ttNoTransmitters {
            get { return ResourceManager.GetString("ttNoTransmitters", Culture); }
        }

        public static string ttNoUniqueRtpPort {
            get { return ResourceManager.GetString("ttNoUniqueRtpPort", Culture); }
        }

        public static string ttNoUniqueSipExtension {
            get { return ResourceManager.GetString("ttNoUniqueSipExtension", Culture); }
        }

        public static string ttNoUniqueSipPort {
            get { return ResourceManager.GetString("ttNoUniqueSipPort", Culture); }
        }

        public static string ttNoVisualAlert {
            get { return ResourceManager.GetString("ttNoVisualAlert", Culture); }
        }

        public static string ttOneRemoteTransmitter {
            get { return ResourceManager.GetString("ttOneRemoteTransmitter", Culture); }
        }

        public static string ttOnlyOneExt8000Device {
            get { return ResourceManager.GetString("ttOnlyOneExt8000Device", Culture); }
        }

        public static string ttOutboundProxy {
            get { return ResourceManager.GetString("ttOutboundProxy", Culture); }
        }

        public static string ttPasswordEntryPrompt {
            get { return ResourceManager.GetString("ttPasswordEntryPrompt", Culture); }
        }

        public static string ttPlayCount {
            get { return ResourceManager.GetString("ttPlayCount", Culture); }
        }

        public static string ttRemoteTx {
            get { return ResourceManager.GetString("ttRemoteTx", Culture); }
        }

        public static string ttRepeatInterval {
            get { return ResourceManager.GetString("ttRepeatInterval", Culture); }
        }

        public static string ttRepeatIntervalPositive {
            get { return ResourceManager.GetString("ttRepeatIntervalPositive", Culture); }
        }

        public static string ttSipExtensionInUse {
            get { return ResourceManager.GetString("ttSipExtensionInUse", Culture); }
        }

        public static string ttSipExtensionOwnedBy {
            get { return ResourceManager.GetString("ttSipExtensionOwnedBy", Culture); }
        }

        public static string ttSipUserInUse {
            get { return ResourceManager.GetString("ttSipUserInUse", Culture); }
        }

        public static string ttStopTimeBeforeStartTime {
            get { return ResourceManager.GetString("ttStopTimeBeforeStartTime", Culture); }
        }

        public static string ttStunServer {
            get { return ResourceManager.GetString("ttStunServer", Culture); }
        }

        public static string ttSystemNumber {
            get { return ResourceManager.GetString("ttSystemNumber", Culture); }
        }

        public static string ttTalkPrompt {
            get { return ResourceManager.GetString("ttTalkPrompt", Culture); }
        }

        public static string ttTooManyTransmitterChannels {
            get { return ResourceManager.GetString("ttTooManyTransmitterChannels", Culture); }
        }

        public static string ttUndefinedExtensionAction {
            get { return ResourceManager.GetString("ttUndefinedExtensionAction", Culture); }
        }

        public static string ttUseMulti500R {
            get { return ResourceManager.GetString("ttUseMulti500R", Culture); }
        }

        public static string ttUserDomain {
            get { return ResourceManager.GetString("ttUserDomain", Culture); }
        }

        public static string ttWCFPort {
            get { return ResourceManager.GetString("ttWCFPort", Culture); }
        }

        public static string ttWaitingOnHostPrompt {
            get { return ResourceManager.GetString("ttWaitingOnHostPrompt", Culture); }
        }

        public static string ttZoneEntryPrompt {
            get { return ResourceManager.GetString("ttZoneEntryPrompt", Culture); }
        }

        public static string ttZoneGroupEntryPrompt {
            get { return ResourceManager.GetString("ttZoneGroupEntryPrompt", Culture); }
        }
    }
}
