namespace Evvofen.ObvoRa.Types {
    public partial class ApplicationStrings {
        
        public static string ttFaultNumber {
            get {
                return ResourceManager.GetString("ttFaultNumber", resourceCulture);
            }
        }
        
        public static string ttFaultType {
            get {
                return ResourceManager.GetString("ttFaultType", resourceCulture);
            }
        }
        
        public static string ttFirstBGMInput {
            get {
                return ResourceManager.GetString("ttFirstBGMInput", resourceCulture);
            }
        }
        
        public static string ttFrameNumber {
            get {
                return ResourceManager.GetString("ttFrameNumber", resourceCulture);
            }
        }
        
        public static string ttGateway {
            get {
                return ResourceManager.GetString("ttGateway", resourceCulture);
            }
        }
        
        public static string ttGlobalCobranetIPC {
            get {
                return ResourceManager.GetString("ttGlobalCobranetIPC", resourceCulture);
            }
        }
        
        public static string ttGoodbyePrompt {
            get {
                return ResourceManager.GetString("ttGoodbyePrompt", resourceCulture);
            }
        }
        
        public static string ttGreetingPrompt {
            get {
                return ResourceManager.GetString("ttGreetingPrompt", resourceCulture);
            }
        }
        
        public static string ttGroupNumber {
            get {
                return ResourceManager.GetString("ttGroupNumber", resourceCulture);
            }
        }
        
        public static string ttIgnoreTitanMonitorTest {
            get {
                return ResourceManager.GetString("ttIgnoreTitanMonitorTest", resourceCulture);
            }
        }
        
        public static string ttIncorrectPasswordPrompt {
            get {
                return ResourceManager.GetString("ttIncorrectPasswordPrompt", resourceCulture);
            }
        }
        
        public static string ttInputLevelBoost {
            get {
                return ResourceManager.GetString("ttInputLevelBoost", resourceCulture);
            }
        }
        
        public static string ttIntercomAnnouncementClass {
            get {
                return ResourceManager.GetString("ttIntercomAnnouncementClass", resourceCulture);
            }
        }
        
        public static string ttIntercomChime {
            get {
                return ResourceManager.GetString("ttIntercomChime", resourceCulture);
            }
        }
        
        public static string ttIntercomEnabled {
            get {
                return ResourceManager.GetString("ttIntercomEnabled", resourceCulture);
            }
        }
        
        public static string ttIntercomMonitorNoiseFloor {
            get {
                return ResourceManager.GetString("ttIntercomMonitorNoiseFloor", resourceCulture);
            }
        }
        
        public static string ttInvalidChannelNumbers {
            get {
                return ResourceManager.GetString("ttInvalidChannelNumbers", resourceCulture);
            }
        }
        
        public static string ttInvalidEntryPrompt {
            get {
                return ResourceManager.GetString("ttInvalidEntryPrompt", resourceCulture);
            }
        }
        
        public static string ttIPAddress {
            get {
                return ResourceManager.GetString("ttIPAddress", resourceCulture);
            }
        }
        
        public static string ttIPAddress1 {
            get {
                return ResourceManager.GetString("ttIPAddress1", resourceCulture);
            }
        }
        
        public static string ttIPAddress2 {
            get {
                return ResourceManager.GetString("ttIPAddress2", resourceCulture);
            }
        }
        
        public static string ttIsBGMSource {
            get {
                return ResourceManager.GetString("ttIsBGMSource", resourceCulture);
            }
        }
        
        public static string ttKillLifeline {
            get {
                return ResourceManager.GetString("ttKillLifeline", resourceCulture);
            }
        }
        
        public static string ttLatchSeconds {
            get {
                return ResourceManager.GetString("ttLatchSeconds", resourceCulture);
            }
        }
        
        public static string ttLCDPassword {
            get {
                return ResourceManager.GetString("ttLCDPassword", resourceCulture);
            }
        }
        
        public static string ttLifelineIp {
            get {
                return ResourceManager.GetString("ttLifelineIp", resourceCulture);
            }
        }
        
        public static string ttLifelineSystem {
            get {
                return ResourceManager.GetString("ttLifelineSystem", resourceCulture);
            }
        }
        
        public static string ttLoadXMLFromFile {
            get {
                return ResourceManager.GetString("ttLoadXMLFromFile", resourceCulture);
            }
        }
        
        public static string ttLocalCobranetIPC {
            get {
                return ResourceManager.GetString("ttLocalCobranetIPC", resourceCulture);
            }
        }
        
        public static string ttLocalSipIp {
            get {
                return ResourceManager.GetString("ttLocalSipIp", resourceCulture);
            }
        }
        
        public static string ttLockedExtensionWithNoWayToUnlock {
            get {
                return ResourceManager.GetString("ttLockedExtensionWithNoWayToUnlock", resourceCulture);
            }
        }
        
        public static string ttLogicID {
            get {
                return ResourceManager.GetString("ttLogicID", resourceCulture);
            }
        }
        
        public static string ttLogicState {
            get {
                return ResourceManager.GetString("ttLogicState", resourceCulture);
            }
        }
        
        public static string ttMatchingDuckNonDuck {
            get {
                return ResourceManager.GetString("ttMatchingDuckNonDuck", resourceCulture);
            }
        }
        
        public static string ttMaxTime {
            get {
                return ResourceManager.GetString("ttMaxTime", resourceCulture);
            }
        }
        
        public static string ttMicLocal1 {
            get {
                return ResourceManager.GetString("ttMicLocal1", resourceCulture);
            }
        }
        
        public static string ttMicLocal2 {
            get {
                return ResourceManager.GetString("ttMicLocal2", resourceCulture);
            }
        }
        
        public static string ttMicLocal3 {
            get {
                return ResourceManager.GetString("ttMicLocal3", resourceCulture);
            }
        }
        
        public static string ttMicLocal4 {
            get {
                return ResourceManager.GetString("ttMicLocal4", resourceCulture);
            }
        }
        
        public static string ttMonitorEnabled {
            get {
                return ResourceManager.GetString("ttMonitorEnabled", resourceCulture);
            }
        }
        
        public static string ttMonitoringTone {
            get {
                return ResourceManager.GetString("ttMonitoringTone", resourceCulture);
            }
        }
        
        public static string ttMonitoringToneInterval {
            get {
                return ResourceManager.GetString("ttMonitoringToneInterval", resourceCulture);
            }
        }
        
        public static string ttMonitorTone {
            get {
                return ResourceManager.GetString("ttMonitorTone", resourceCulture);
            }
        }
        
        public static string ttMonthDay {
            get {
                return ResourceManager.GetString("ttMonthDay", resourceCulture);
            }
        }
        
        public static string ttMustAddIntercom {
            get {
                return ResourceManager.GetString("ttMustAddIntercom", resourceCulture);
            }
        }
        
        public static string ttNetmask {
            get {
                return ResourceManager.GetString("ttNetmask", resourceCulture);
            }
        }
        
        public static string ttNoAction {
            get {
                return ResourceManager.GetString("ttNoAction", resourceCulture);
            }
        }
        
        public static string ttNoAnnouncementClass {
            get {
                return ResourceManager.GetString("ttNoAnnouncementClass", resourceCulture);
            }
        }
        
        public static string ttNoArrivalsOrDepartures {
            get {
                return ResourceManager.GetString("ttNoArrivalsOrDepartures", resourceCulture);
            }
        }
        
        public static string ttNoBackupDna {
            get {
                return ResourceManager.GetString("ttNoBackupDna", resourceCulture);
            }
        }
        
        public static string ttNoCobraNetIP {
            get {
                return ResourceManager.GetString("ttNoCobraNetIP", resourceCulture);
            }
        }
        
        public static string ttNoCoControllerIPs {
            get {
                return ResourceManager.GetString("ttNoCoControllerIPs", resourceCulture);
            }
        }
        
        public static string ttNoCombineEntryCode {
            get {
                return ResourceManager.GetString("ttNoCombineEntryCode", resourceCulture);
            }
        }
        
        public static string ttNoCombineZoneGroup {
            get {
                return ResourceManager.GetString("ttNoCombineZoneGroup", resourceCulture);
            }
        }
        
        public static string ttNoDevHandle {
            get {
                return ResourceManager.GetString("ttNoDevHandle", resourceCulture);
            }
        }
        
        public static string ttNoDtmfPayloadNumber {
            get {
                return ResourceManager.GetString("ttNoDtmfPayloadNumber", resourceCulture);
            }
        }
        
        public static string ttNoDtmfType {
            get {
                return ResourceManager.GetString("ttNoDtmfType", resourceCulture);
            }
        }
        
        public static string ttNoDuckReceiver {
            get {
                return ResourceManager.GetString("ttNoDuckReceiver", resourceCulture);
            }
        }
        
        public static string ttNoEmailBody {
            get {
                return ResourceManager.GetString("ttNoEmailBody", resourceCulture);
            }
        }
        
        public static string ttNoEmailList {
            get {
                return ResourceManager.GetString("ttNoEmailList", resourceCulture);
            }
        }
        
        public static string ttNoEntryCode {
            get {
                return ResourceManager.GetString("ttNoEntryCode", resourceCulture);
            }
        }
        
        public static string ttNoEvent {
            get {
                return ResourceManager.GetString("ttNoEvent", resourceCulture);
            }
        }
        
        public static string ttNoExtension {
            get {
                return ResourceManager.GetString("ttNoExtension", resourceCulture);
            }
        }
        
        public static string ttNoFrameNumber {
            get {
                return ResourceManager.GetString("ttNoFrameNumber", resourceCulture);
            }
        }
        
        public static string ttNoIP {
            get {
                return ResourceManager.GetString("ttNoIP", resourceCulture);
            }
        }
        
        public static string ttNoLanguage {
            get {
                return ResourceManager.GetString("ttNoLanguage", resourceCulture);
            }
        }
        
        public static string ttNoLocalRtpPort {
            get {
                return ResourceManager.GetString("ttNoLocalRtpPort", resourceCulture);
            }
        }
        
        public static string ttNoLocalSipPort {
            get {
                return ResourceManager.GetString("ttNoLocalSipPort", resourceCulture);
            }
        }
        
        public static string ttNoLockOrLanguage {
            get {
                return ResourceManager.GetString("ttNoLockOrLanguage", resourceCulture);
            }
        }
        
        public static string ttNoLogicState {
            get {
                return ResourceManager.GetString("ttNoLogicState", resourceCulture);
            }
        }
        
        public static string ttNoMacAddress {
            get {
                return ResourceManager.GetString("ttNoMacAddress", resourceCulture);
            }
        }
        
        public static string ttNoMicNum {
            get {
                return ResourceManager.GetString("ttNoMicNum", resourceCulture);
            }
        }
        
        public static string ttNonDuckReceiver {
            get {
                return ResourceManager.GetString("ttNonDuckReceiver", resourceCulture);
            }
        }
        
        public static string ttNonEvvofenDdc {
            get {
                return ResourceManager.GetString("ttNonEvvofenDdc", resourceCulture);
            }
        }
        
        public static string ttNoNonDuckReceiver {
            get {
                return ResourceManager.GetString("ttNoNonDuckReceiver", resourceCulture);
            }
        }
        
        public static string ttNoPollRate {
            get {
                return ResourceManager.GetString("ttNoPollRate", resourceCulture);
            }
        }
        
        public static string ttNoPullup {
            get {
                return ResourceManager.GetString("ttNoPullup", resourceCulture);
            }
        }
        
        public static string ttNoReceivers {
            get {
                return ResourceManager.GetString("ttNoReceivers", resourceCulture);
            }
        }
        
        public static string ttNoRepeatInterval {
            get {
                return ResourceManager.GetString("ttNoRepeatInterval", resourceCulture);
            }
        }
        
        public static string ttNoRtpTransmitters {
            get {
                return ResourceManager.GetString("ttNoRtpTransmitters", resourceCulture);
            }
        }
        
        public static string ttNoScreens {
            get {
                return ResourceManager.GetString("ttNoScreens", resourceCulture);
            }
        }
        
        public static string ttNoSipPassword {
            get {
                return ResourceManager.GetString("ttNoSipPassword", resourceCulture);
            }
        }
        
        public static string ttNoSipPort {
            get {
                return ResourceManager.GetString("ttNoSipPort", resourceCulture);
            }
        }
        
        public static string ttNoSipServer {
            get {
                return ResourceManager.GetString("ttNoSipServer", resourceCulture);
            }
        }
        
        public static string ttNoSipUser {
            get {
                return ResourceManager.GetString("ttNoSipUser", resourceCulture);
            }
        }
        
        public static string ttNoSMSList {
            get {
                return ResourceManager.GetString("ttNoSMSList", resourceCulture);
            }
        }
        
        public static string ttNoSMSText {
            get {
                return ResourceManager.GetString("ttNoSMSText", resourceCulture);
            }
        }
        
        public static string ttNoStartRelay {
            get {
                return ResourceManager.GetString("ttNoStartRelay", resourceCulture);
            }
        }
        
        public static string ttNoStartRoom {
            get {
                return ResourceManager.GetString("ttNoStartRoom", resourceCulture);
            }
        }
        
        public static string ttNoStartSign {
            get {
                return ResourceManager.GetString("ttNoStartSign", resourceCulture);
            }
        }
        
        public static string ttNoStartZone {
            get {
                return ResourceManager.GetString("ttNoStartZone", resourceCulture);
            }
        }
        
        public static string ttNoStopEntryCode {
            get {
                return ResourceManager.GetString("ttNoStopEntryCode", resourceCulture);
            }
        }
        
        public static string ttNoSupervisionMethod {
            get {
                return ResourceManager.GetString("ttNoSupervisionMethod", resourceCulture);
            }
        }
        
        public static string ttNoSystemType {
            get {
                return ResourceManager.GetString("ttNoSystemType", resourceCulture);
            }
        }
        
        public static string ttNoTake {
            get {
                return ResourceManager.GetString("ttNoTake", resourceCulture);
            }
        }
        
        public static string ttNoTakeList {
            get {
                return ResourceManager.GetString("ttNoTakeList", resourceCulture);
            }
        }
        
        public static string ttNoTemplateLockOrAction {
            get {
                return ResourceManager.GetString("ttNoTemplateLockOrAction", resourceCulture);
            }
        }
        
        public static string ttNoTemplatePageOrPrompt {
            get {
                return ResourceManager.GetString("ttNoTemplatePageOrPrompt", resourceCulture);
            }
        }
        
        public static string ttNoTotalRelays {
            get {
                return ResourceManager.GetString("ttNoTotalRelays", resourceCulture);
            }
        }
        
        public static string ttNoTotalRooms {
            get {
                return ResourceManager.GetString("ttNoTotalRooms", resourceCulture);
            }
        }
        
        public static string ttNoTotalSigns {
            get {
                return ResourceManager.GetString("ttNoTotalSigns", resourceCulture);
            }
        }
        
        public static string ttNoTotalZones {
            get {
                return ResourceManager.GetString("ttNoTotalZones", resourceCulture);
            }
        }
        
        public static string ttNoTransmitters {
            get {
                return ResourceManager.GetString("ttNoTransmitters", resourceCulture);
            }
        }
        
        public static string ttNoTTSEnabled {
            get {
                return ResourceManager.GetString("ttNoTTSEnabled", resourceCulture);
            }
        }
        
        public static string ttNoTTSText {
            get {
                return ResourceManager.GetString("ttNoTTSText", resourceCulture);
            }
        }
        
        public static string ttNoTTSVoice {
            get {
                return ResourceManager.GetString("ttNoTTSVoice", resourceCulture);
            }
        }
        
        public static string ttNoUniqueRtpPort {
            get {
                return ResourceManager.GetString("ttNoUniqueRtpPort", resourceCulture);
            }
        }
        
        public static string ttNoUniqueSipExtension {
            get {
                return ResourceManager.GetString("ttNoUniqueSipExtension", resourceCulture);
            }
        }
        
        public static string ttNoUniqueSipPort {
            get {
                return ResourceManager.GetString("ttNoUniqueSipPort", resourceCulture);
            }
        }
        
        public static string ttNoVisualAlert {
            get {
                return ResourceManager.GetString("ttNoVisualAlert", resourceCulture);
            }
        }
        
        public static string ttNoZone {
            get {
                return ResourceManager.GetString("ttNoZone", resourceCulture);
            }
        }
        
        public static string ttNoZoneID {
            get {
                return ResourceManager.GetString("ttNoZoneID", resourceCulture);
            }
        }
        
        public static string ttNumbersToDial {
            get {
                return ResourceManager.GetString("ttNumbersToDial", resourceCulture);
            }
        }
        
        public static string ttNumChannels {
            get {
                return ResourceManager.GetString("ttNumChannels", resourceCulture);
            }
        }
        
        public static string ttOneLocalSystem {
            get {
                return ResourceManager.GetString("ttOneLocalSystem", resourceCulture);
            }
        }
        
        public static string ttOneRemoteTransmitter {
            get {
                return ResourceManager.GetString("ttOneRemoteTransmitter", resourceCulture);
            }
        }
        
        public static string ttOnly520CombineLive {
            get {
                return ResourceManager.GetString("ttOnly520CombineLive", resourceCulture);
            }
        }
        
        public static string ttOnly520CombinePrerecorded {
            get {
                return ResourceManager.GetString("ttOnly520CombinePrerecorded", resourceCulture);
            }
        }
        
        public static string ttOnlyOneExt8000Device {
            get {
                return ResourceManager.GetString("ttOnlyOneExt8000Device", resourceCulture);
            }
        }
        
        public static string ttOutboundProxy {
            get {
                return ResourceManager.GetString("ttOutboundProxy", resourceCulture);
            }
        }
        
        public static string ttPartialActivation {
            get {
                return ResourceManager.GetString("ttPartialActivation", resourceCulture);
            }
        }
        
        public static string ttPartialContinue {
            get {
                return ResourceManager.GetString("ttPartialContinue", resourceCulture);
            }
        }
        
        public static string ttPasswordEntryPrompt {
            get {
                return ResourceManager.GetString("ttPasswordEntryPrompt", resourceCulture);
            }
        }
        
        public static string ttPDRPBus {
            get {
                return ResourceManager.GetString("ttPDRPBus", resourceCulture);
            }
        }
        
        public static string ttPlayCount {
            get {
                return ResourceManager.GetString("ttPlayCount", resourceCulture);
            }
        }
        
        public static string ttPollRate {
            get {
                return ResourceManager.GetString("ttPollRate", resourceCulture);
            }
        }
        
        public static string ttPreAnnounceTone {
            get {
                return ResourceManager.GetString("ttPreAnnounceTone", resourceCulture);
            }
        }
        
        public static string ttPreemptAll {
            get {
                return ResourceManager.GetString("ttPreemptAll", resourceCulture);
            }
        }
        
        public static string ttPreemptKill {
            get {
                return ResourceManager.GetString("ttPreemptKill", resourceCulture);
            }
        }
        
        public static string ttPushConfig {
            get {
                return ResourceManager.GetString("ttPushConfig", resourceCulture);
            }
        }
        
        public static string ttReadyTime {
            get {
                return ResourceManager.GetString("ttReadyTime", resourceCulture);
            }
        }
        
        public static string ttRecordTake {
            get {
                return ResourceManager.GetString("ttRecordTake", resourceCulture);
            }
        }
        
        public static string ttRecordZone {
            get {
                return ResourceManager.GetString("ttRecordZone", resourceCulture);
            }
        }
        
        public static string ttRecoverZones {
            get {
                return ResourceManager.GetString("ttRecoverZones", resourceCulture);
            }
        }
        
        public static string ttRemoteTx {
            get {
                return ResourceManager.GetString("ttRemoteTx", resourceCulture);
            }
        }
        
        public static string ttRepeatInterval {
            get {
                return ResourceManager.GetString("ttRepeatInterval", resourceCulture);
            }
        }
        
        public static string ttRepeatIntervalPositive {
            get {
                return ResourceManager.GetString("ttRepeatIntervalPositive", resourceCulture);
            }
        }
        
        public static string ttRequestAcknowledgementTone {
            get {
                return ResourceManager.GetString("ttRequestAcknowledgementTone", resourceCulture);
            }
        }
        
        public static string ttRoomNumber {
            get {
                return ResourceManager.GetString("ttRoomNumber", resourceCulture);
            }
        }
        
        public static string ttRoomNumberEntryPrompt {
            get {
                return ResourceManager.GetString("ttRoomNumberEntryPrompt", resourceCulture);
            }
        }
        
        public static string TTS {
            get {
                return ResourceManager.GetString("TTS", resourceCulture);
            }
        }
        
        public static string ttScheduledActionDescription {
            get {
                return ResourceManager.GetString("ttScheduledActionDescription", resourceCulture);
            }
        }
        
        public static string ttScheduleDays {
            get {
                return ResourceManager.GetString("ttScheduleDays", resourceCulture);
            }
        }
        
        public static string ttScheduleInterval {
            get {
                return ResourceManager.GetString("ttScheduleInterval", resourceCulture);
            }
        }
        
        public static string ttScheduleMode {
            get {
                return ResourceManager.GetString("ttScheduleMode", resourceCulture);
            }
        }
        
        public static string ttsCombineButtons {
            get {
                return ResourceManager.GetString("ttsCombineButtons", resourceCulture);
            }
        }
        
        public static string ttsCombineEntryCode {
            get {
                return ResourceManager.GetString("ttsCombineEntryCode", resourceCulture);
            }
        }
        
        public static string TTSEnabledC {
            get {
                return ResourceManager.GetString("TTSEnabledC", resourceCulture);
            }
        }
        
        public static string ttSidekick1 {
            get {
                return ResourceManager.GetString("ttSidekick1", resourceCulture);
            }
        }
        
        public static string ttSidekick2 {
            get {
                return ResourceManager.GetString("ttSidekick2", resourceCulture);
            }
        }
        
        public static string ttSidekick3 {
            get {
                return ResourceManager.GetString("ttSidekick3", resourceCulture);
            }
        }
        
        public static string ttSignText {
            get {
                return ResourceManager.GetString("ttSignText", resourceCulture);
            }
        }
        
        public static string ttSipExtensionInUse {
            get {
                return ResourceManager.GetString("ttSipExtensionInUse", resourceCulture);
            }
        }
        
        public static string ttSipExtensionOwnedBy {
            get {
                return ResourceManager.GetString("ttSipExtensionOwnedBy", resourceCulture);
            }
        }
        
        public static string ttSipUserInUse {
            get {
                return ResourceManager.GetString("ttSipUserInUse", resourceCulture);
            }
        }
        
        public static string ttsLockEnabled {
            get {
                return ResourceManager.GetString("ttsLockEnabled", resourceCulture);
            }
        }
        
        public static string ttsLoginTimeout {
            get {
                return ResourceManager.GetString("ttsLoginTimeout", resourceCulture);
            }
        }

        public static string ttsMicNumber {
            get {
                return ResourceManager.GetString("ttsMicNumber", resourceCulture);
            }
        }
        
        public static string ttSoundcardToUse {
            get {
                return ResourceManager.GetString("ttSoundcardToUse", resourceCulture);
            }
        }
        
        public static string ttsPullupResistor {
            get {
                return ResourceManager.GetString("ttsPullupResistor", resourceCulture);
            }
        }
        
        public static string ttStartDate {
            get {
                return ResourceManager.GetString("ttStartDate", resourceCulture);
            }
        }
        
        public static string ttStartRelay {
            get {
                return ResourceManager.GetString("ttStartRelay", resourceCulture);
            }
        }
        
        public static string ttStartRoom {
            get {
                return ResourceManager.GetString("ttStartRoom", resourceCulture);
            }
        }
        
        public static string ttStartSensor {
            get {
                return ResourceManager.GetString("ttStartSensor", resourceCulture);
            }
        }
        
        public static string ttStartSign {
            get {
                return ResourceManager.GetString("ttStartSign", resourceCulture);
            }
        }
        
        public static string ttStartTime {
            get {
                return ResourceManager.GetString("ttStartTime", resourceCulture);
            }
        }
        
        public static string ttStartZone {
            get {
                return ResourceManager.GetString("ttStartZone", resourceCulture);
            }
        }
        
        public static string TTSTextC {
            get {
                return ResourceManager.GetString("TTSTextC", resourceCulture);
            }
        }
        
        public static string ttStopDate {
            get {
                return ResourceManager.GetString("ttStopDate", resourceCulture);
            }
        }
        
        public static string ttStopEntryCode {
            get {
                return ResourceManager.GetString("ttStopEntryCode", resourceCulture);
            }
        }
        
        public static string ttStopMic {
            get {
                return ResourceManager.GetString("ttStopMic", resourceCulture);
            }
        }
        
        public static string ttStopTime {
            get {
                return ResourceManager.GetString("ttStopTime", resourceCulture);
            }
        }
        
        public static string ttStopTimeBeforeStartTime {
            get {
                return ResourceManager.GetString("ttStopTimeBeforeStartTime", resourceCulture);
            }
        }
        
        public static string ttStrobe {
            get {
                return ResourceManager.GetString("ttStrobe", resourceCulture);
            }
        }
        
        public static string ttStunServer {
            get {
                return ResourceManager.GetString("ttStunServer", resourceCulture);
            }
        }
        
        public static string ttSupervisionDetails {
            get {
                return ResourceManager.GetString("ttSupervisionDetails", resourceCulture);
            }
        }
        
        public static string ttSupervisionMethod {
            get {
                return ResourceManager.GetString("ttSupervisionMethod", resourceCulture);
            }
        }
        
        public static string TTSVoiceC {
            get {
                return ResourceManager.GetString("TTSVoiceC", resourceCulture);
            }
        }
        
        public static string ttSystemDescription {
            get {
                return ResourceManager.GetString("ttSystemDescription", resourceCulture);
            }
        }
        
        public static string ttSystemNumber {
            get {
                return ResourceManager.GetString("ttSystemNumber", resourceCulture);
            }
        }
        
        public static string ttSystemType {
            get {
                return ResourceManager.GetString("ttSystemType", resourceCulture);
            }
        }
        
        public static string ttTalkPrompt {
            get {
                return ResourceManager.GetString("ttTalkPrompt", resourceCulture);
            }
        }
        
        public static string ttTooManyReceiverChannels {
            get {
                return ResourceManager.GetString("ttTooManyReceiverChannels", resourceCulture);
            }
        }
        
        public static string ttTooManyTransmitterChannels {
            get {
                return ResourceManager.GetString("ttTooManyTransmitterChannels", resourceCulture);
            }
        }
        
        public static string ttTotalRelays {
            get {
                return ResourceManager.GetString("ttTotalRelays", resourceCulture);
            }
        }
        
        public static string ttTotalRooms {
            get {
                return ResourceManager.GetString("ttTotalRooms", resourceCulture);
            }
        }
        
        public static string ttTotalSensors {
            get {
                return ResourceManager.GetString("ttTotalSensors", resourceCulture);
            }
        }
        
        public static string ttTotalSigns {
            get {
                return ResourceManager.GetString("ttTotalSigns", resourceCulture);
            }
        }
        
        public static string ttTotalZones {
            get {
                return ResourceManager.GetString("ttTotalZones", resourceCulture);
            }
        }
        
        public static string ttTTSGender {
            get {
                return ResourceManager.GetString("ttTTSGender", resourceCulture);
            }
        }
        
        public static string ttTTSLanguage {
            get {
                return ResourceManager.GetString("ttTTSLanguage", resourceCulture);
            }
        }
        
        public static string ttTTSVoices {
            get {
                return ResourceManager.GetString("ttTTSVoices", resourceCulture);
            }
        }
        
        public static string ttUndefinedExtensionAction {
            get {
                return ResourceManager.GetString("ttUndefinedExtensionAction", resourceCulture);
            }
        }
        
        public static string ttUseMulti500R {
            get {
                return ResourceManager.GetString("ttUseMulti500R", resourceCulture);
            }
        }
        
        public static string ttUserDomain {
            get {
                return ResourceManager.GetString("ttUserDomain", resourceCulture);
            }
        }
        
        public static string ttVisualAlert {
            get {
                return ResourceManager.GetString("ttVisualAlert", resourceCulture);
            }
        }
        
        public static string ttVisualDurationOverrideSecs {
            get {
                return ResourceManager.GetString("ttVisualDurationOverrideSecs", resourceCulture);
            }
        }
        
        public static string ttVisualMessage {
            get {
                return ResourceManager.GetString("ttVisualMessage", resourceCulture);
            }
        }
        
        public static string ttVisualTakeList {
            get {
                return ResourceManager.GetString("ttVisualTakeList", resourceCulture);
            }
        }
        
        public static string ttVoiceGender {
            get {
                return ResourceManager.GetString("ttVoiceGender", resourceCulture);
            }
        }
        
        public static string ttVoiceRate {
            get {
                return ResourceManager.GetString("ttVoiceRate", resourceCulture);
            }
        }
        
        public static string ttVoiceVolume {
            get {
                return ResourceManager.GetString("ttVoiceVolume", resourceCulture);
            }
        }
        
        public static string ttWaitingOnHostPrompt {
            get {
                return ResourceManager.GetString("ttWaitingOnHostPrompt", resourceCulture);
            }
        }
        
        public static string ttWarnTime {
            get {
                return ResourceManager.GetString("ttWarnTime", resourceCulture);
            }
        }
        
        public static string ttWCFPort {
            get {
                return ResourceManager.GetString("ttWCFPort", resourceCulture);
            }
        }
        
        public static string ttWeekNumber {
            get {
                return ResourceManager.GetString("ttWeekNumber", resourceCulture);
            }
        }
        
        public static string ttZoneEntryPrompt {
            get {
                return ResourceManager.GetString("ttZoneEntryPrompt", resourceCulture);
            }
        }
        
        public static string ttZoneGroupDescription {
            get {
                return ResourceManager.GetString("ttZoneGroupDescription", resourceCulture);
            }
        }
        
        public static string ttZoneGroupEntryPrompt {
            get {
                return ResourceManager.GetString("ttZoneGroupEntryPrompt", resourceCulture);
            }
        }
        
        public static string ttZoneGroupID {
            get {
                return ResourceManager.GetString("ttZoneGroupID", resourceCulture);
            }
        }
        
        public static string ttZoneGroupLookup {
            get {
                return ResourceManager.GetString("ttZoneGroupLookup", resourceCulture);
            }
        }
        
        public static string ttZoneIDLookup {
            get {
                return ResourceManager.GetString("ttZoneIDLookup", resourceCulture);
            }
        }
        
        public static string Tuesday {
            get {
                return ResourceManager.GetString("Tuesday", resourceCulture);
            }
        }
        
        public static string TuesdayC {
            get {
                return ResourceManager.GetString("TuesdayC", resourceCulture);
            }
        }
        
        public static string TuesdayThursday {
            get {
                return ResourceManager.GetString("TuesdayThursday", resourceCulture);
            }
        }
        
        public static string TxBundleC {
            get {
                return ResourceManager.GetString("TxBundleC", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string TypeC {
            get {
                return ResourceManager.GetString("TypeC", resourceCulture);
            }
        }
        
        public static string Udp {
            get {
                return ResourceManager.GetString("Udp", resourceCulture);
            }
        }
        
        public static string Underlined {
            get {
                return ResourceManager.GetString("Underlined", resourceCulture);
            }
        }
        
        public static string UnicastAnnouncementReport {
            get {
                return ResourceManager.GetString("UnicastAnnouncementReport", resourceCulture);
            }
        }
        
        public static string UnicastAnnouncementReportC {
            get {
                return ResourceManager.GetString("UnicastAnnouncementReportC", resourceCulture);
            }
        }
        
        public static string UnicastRTP {
            get {
                return ResourceManager.GetString("UnicastRTP", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string UnknownDevice {
            get {
                return ResourceManager.GetString("UnknownDevice", resourceCulture);
            }
        }
        
        public static string Unmute {
            get {
                return ResourceManager.GetString("Unmute", resourceCulture);
            }
        }
        
        public static string UnregisterOnOptionsFail {
            get {
                return ResourceManager.GetString("UnregisterOnOptionsFail", resourceCulture);
            }
        }
        
        public static string UnsuppressAllFaults {
            get {
                return ResourceManager.GetString("UnsuppressAllFaults", resourceCulture);
            }
        }
        
        public static string UnsuppressFault {
            get {
                return ResourceManager.GetString("UnsuppressFault", resourceCulture);
            }
        }
        
        public static string Unused {
            get {
                return ResourceManager.GetString("Unused", resourceCulture);
            }
        }
        
        public static string Up {
            get {
                return ResourceManager.GetString("Up", resourceCulture);
            }
        }
        
        public static string UpdateLicense {
            get {
                return ResourceManager.GetString("UpdateLicense", resourceCulture);
            }
        }
        
        public static string UploadFileC {
            get {
                return ResourceManager.GetString("UploadFileC", resourceCulture);
            }
        }
        
        public static string URL {
            get {
                return ResourceManager.GetString("URL", resourceCulture);
            }
        }
    }
}
