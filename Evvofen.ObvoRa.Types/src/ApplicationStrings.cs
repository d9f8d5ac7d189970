/*
 * Maps each static string property to localized text by handing a fixed key, the same text as the
 * property's name, to one shared ResourceManager. The manager is built on first use from resources
 * embedded in the assembly that defines this type, and every getter passes the same static culture
 * field, so setting Culture once changes what all later lookups return across the process. No
 * string is stored in this class: each property read goes back through GetString, which returns
 * null when its key has no entry in any culture searched. No call order is required, because
 * whichever member runs first creates the manager.
 */
namespace Evvofen.ObvoRa.Types {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   This half holds the ResourceManager, Culture and the keys that ApplicationStrings.Designer.cs
    ///   lacks; the strings are in ApplicationStrings.resx.
    /// </summary>
    public partial class ApplicationStrings {
        /// <summary>
        /// Holds the manager once it is created. It stays null until the ResourceManager property
        /// is first read, either directly or through any string getter, and nothing in this class
        /// sets it back to null afterward.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Culture override handed to every GetString call. While it is null, ResourceManager uses
        /// the calling thread's CurrentUICulture, so two threads with different UI cultures can get
        /// different languages for the same property until a value is stored here.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Internal, so code outside this assembly cannot create instances. Every other member is
        /// static and reads only static fields, so an instance would carry no state of its own.
        /// </summary>
        internal ApplicationStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            // Creation is lazy and takes no lock: two threads reading this for the first time at
            // once can each construct a manager, and the field keeps whichever assignment runs
            // last. Both are built from the same base name and assembly, so later lookups go
            // through the stored one.
            get {
                // ReferenceEquals compares the reference with null directly, so an equality
                // operator declared on the manager type cannot change the outcome of this test.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name is namespace plus type name and has to equal the name of the
                    // embedded resource; if it does not, the mismatch surfaces as a
                    // MissingManifestResourceException from the first GetString rather than here.
                    // Because the assembly passed is the one defining this type, culture-specific
                    // satellite assemblies are searched relative to it, for example in a subfolder
                    // named after the culture.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Evvofen.ObvoRa.Types.ApplicationStrings", typeof(ApplicationStrings).Assembly);
                    // The field is written only on this path, and only while it still holds null.
                    resourceMan = temp;
                }
                // Every later read returns the same stored instance, so all string properties
                // share one manager and the resource sets it has already loaded for each culture.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            // Returns null until a value is set; null means each lookup follows the current
            // thread's UI culture instead of a fixed one.
            get {
                return resourceCulture;
            }
            // The field is static, so this setting is process-wide rather than per thread: one
            // thread's change alters what every thread's next property read returns. Assigning
            // null restores per-thread behavior. Example: with this set to fr-CA, a lookup tries
            // fr-CA resources, then fr, then the neutral resources built into the main assembly,
            // and takes the first entry found.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// GetString matches keys case-sensitively by default, so this key and the one two
        /// properties below, which differs only by its leading lowercase letter, are separate
        /// entries; altering the literal's casing would miss the entry and yield null.
        /// </summary>
        public static string vACS {
            get {
                return ResourceManager.GetString("vACS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The string literal alone decides the lookup; the property name plays no part at run
        /// time. Renaming the property keeps the text working, while editing the literal without a
        /// matching resource entry makes the getter return null.
        /// </summary>
        public static string vACSLifeline {
            get {
                return ResourceManager.GetString("vACSLifeline", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looked up independently of the two keys above that start with the same letters;
        /// GetString matches whole names only, never prefixes.
        /// </summary>
        public static string ACS {
            get {
                return ResourceManager.GetString("ACS", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read performs a fresh lookup, so a Culture change between two reads yields the new
        /// culture's text on the second read.
        /// </summary>
        public static string ACSLifeline {
            get {
                return ResourceManager.GetString("ACSLifeline", resourceCulture);
            }
        }
        
        /// <summary>
        /// Digits inside a key are ordinary characters; the name is matched exactly as written,
        /// with no parsing of numbers and no tolerance for extra spaces.
        /// </summary>
        public static string Remote800 {
            get {
                return ResourceManager.GetString("Remote800", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, this returns whatever text the resource entry for the selected
        /// culture holds; nothing in this class trims, formats or checks it.
        /// </summary>
        public static string EN5400Series {
            get {
                return ResourceManager.GetString("EN5400Series", resourceCulture);
            }
        }
        
        /// <summary>
        /// The class raises no change notification, so a caller that reads this once and keeps the
        /// result still holds the earlier culture's text after Culture is changed; only a new read
        /// returns the new language.
        /// </summary>
        public static string AcknowledgeEvent {
            get {
                return ResourceManager.GetString("AcknowledgeEvent", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only reading the property triggers a lookup; referring to the class or setting Culture
        /// does not load any resources.
        /// </summary>
        public static string ActivateDeactivateGlobalAction {
            get {
                return ResourceManager.GetString("ActivateDeactivateGlobalAction", resourceCulture);
            }
        }
        
        public static string ActivateEntryCode {
            get {
                return ResourceManager.GetString("ActivateEntryCode", resourceCulture);
            }
        }
        
        public static string ActivateGlobalActionZones {
            get {
                return ResourceManager.GetString("ActivateGlobalActionZones", resourceCulture);
            }
        }
        
        /// <summary>
        /// A missing resource set for the requested culture is not an error when the neutral
        /// resources hold the key, because the manager falls back through parent cultures before
        /// giving up.
        /// </summary>
        public static string AI1502AudioInputDevice {
            get {
                return ResourceManager.GetString("AI1502AudioInputDevice", resourceCulture);
            }
        }
        
        public static string AI1504AudioInputDevice {
            get {
                return ResourceManager.GetString("AI1504AudioInputDevice", resourceCulture);
            }
        }
        
        public static string AimlineALXSpeaker {
            get {
                return ResourceManager.GetString("AimlineALXSpeaker", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys made of capitals and digits are matched exactly as written; the lookup does not
        /// relate this key to others sharing its prefix.
        /// </summary>
        public static string AIO1544D {
            get {
                return ResourceManager.GetString("AIO1544D", resourceCulture);
            }
        }
        
        public static string AIOLR1522 {
            get {
                return ResourceManager.GetString("AIOLR1522", resourceCulture);
            }
        }
        
        public static string AllPass {
            get {
                return ResourceManager.GetString("AllPass", resourceCulture);
            }
        }
        
        /// <summary>
        /// The position of a property in this class has no effect on its lookup: the four-width key
        /// below appears after the thirty-two-width one, yet each getter still resolves only its
        /// own literal.
        /// </summary>
        public static string ALX16 {
            get {
                return ResourceManager.GetString("ALX16", resourceCulture);
            }
        }
        
        public static string ALX24 {
            get {
                return ResourceManager.GetString("ALX24", resourceCulture);
            }
        }
        
        public static string ALX32 {
            get {
                return ResourceManager.GetString("ALX32", resourceCulture);
            }
        }
        
        public static string ALX4 {
            get {
                return ResourceManager.GetString("ALX4", resourceCulture);
            }
        }
        
        public static string ALX40 {
            get {
                return ResourceManager.GetString("ALX40", resourceCulture);
            }
        }
        
        public static string ALX48 {
            get {
                return ResourceManager.GetString("ALX48", resourceCulture);
            }
        }
        
        public static string ALX8 {
            get {
                return ResourceManager.GetString("ALX8", resourceCulture);
            }
        }
        
        /// <summary>
        /// Properties can be chosen only by name at compile time. Code that picks a key at run time
        /// can call ResourceManager.GetString with the same key text and the Culture value to get
        /// the identical result.
        /// </summary>
        public static string AnalogIn {
            get {
                return ResourceManager.GetString("AnalogIn", resourceCulture);
            }
        }
        
        public static string AnalogOut {
            get {
                return ResourceManager.GetString("AnalogOut", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the other getters, this returns null instead of throwing when the key is absent
        /// from every culture searched, so callers that display the result directly may show
        /// nothing.
        /// </summary>
        public static string Annuncicom100Device {
            get {
                return ResourceManager.GetString("Annuncicom100Device", resourceCulture);
            }
        }
        
        public static string AO1502AudioOutputDevice {
            get {
                return ResourceManager.GetString("AO1502AudioOutputDevice", resourceCulture);
            }
        }
        
        public static string AtlasIPSpeaker {
            get {
                return ResourceManager.GetString("AtlasIPSpeaker", resourceCulture);
            }
        }
        
        /// <summary>
        /// A short key such as this one is still a full, case-sensitive name; a lookup for the same
        /// word in different casing would not match it.
        /// </summary>
        public static string Audio {
            get {
                return ResourceManager.GetString("Audio", resourceCulture);
            }
        }
        
        public static string AutoFrom {
            get {
                return ResourceManager.GetString("AutoFrom", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the two around it share a prefix but are three unrelated entries; none is
        /// built from another at run time.
        /// </summary>
        public static string Automatic {
            get {
                return ResourceManager.GetString("Automatic", resourceCulture);
            }
        }
        
        public static string AutoTo {
            get {
                return ResourceManager.GetString("AutoTo", resourceCulture);
            }
        }
        
        /// <summary>
        /// Paired with the next property, whose key spells its letter prefix in mixed case while
        /// this one uses all capitals; each lookup needs its own casing exactly, so the two
        /// literals cannot be made uniform without renaming the resource entries too.
        /// </summary>
        public static string BackupDNA2404CAmplifier {
            get {
                return ResourceManager.GetString("BackupDNA2404CAmplifier", resourceCulture);
            }
        }
        
        public static string BackupDna2404D {
            get {
                return ResourceManager.GetString("BackupDna2404D", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each of the three adjacent keys sharing this prefix is its own entry, so a culture can
        /// translate some of them and leave the rest to fall back to the neutral text.
        /// </summary>
        public static string BarbBaseStation {
            get {
                return ResourceManager.GetString("BarbBaseStation", resourceCulture);
            }
        }
        
        public static string BarbButton {
            get {
                return ResourceManager.GetString("BarbButton", resourceCulture);
            }
        }
        
        public static string BarbRepeater {
            get {
                return ResourceManager.GetString("BarbRepeater", resourceCulture);
            }
        }
        
        public static string Barionet50RemoteLogicRelayIO {
            get {
                return ResourceManager.GetString("Barionet50RemoteLogicRelayIO", resourceCulture);
            }
        }
        
        public static string BAS1544BackupAmplifierSwitcher {
            get {
                return ResourceManager.GetString("BAS1544BackupAmplifierSwitcher", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reads pass resourceCulture straight from the field rather than through the Culture
        /// property; both refer to the same static value, so the result is the same.
        /// </summary>
        public static string Basic {
            get {
                return ResourceManager.GetString("Basic", resourceCulture);
            }
        }
        
        public static string Bessel {
            get {
                return ResourceManager.GetString("Bessel", resourceCulture);
            }
        }
        
        public static string Bgm {
            get {
                return ResourceManager.GetString("Bgm", resourceCulture);
            }
        }
        
        /// <summary>
        /// The color-name keys return only text from the resources; nothing here relates them to
        /// any color value or brush.
        /// </summary>
        public static string Black {
            get {
                return ResourceManager.GetString("Black", resourceCulture);
            }
        }
        
        public static string Blue {
            get {
                return ResourceManager.GetString("Blue", resourceCulture);
            }
        }
        
        public static string Bold {
            get {
                return ResourceManager.GetString("Bold", resourceCulture);
            }
        }
        
        public static string Both {
            get {
                return ResourceManager.GetString("Both", resourceCulture);
            }
        }
        
        public static string Butterworth {
            get {
                return ResourceManager.GetString("Butterworth", resourceCulture);
            }
        }
        
        public static string Centered {
            get {
                return ResourceManager.GetString("Centered", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sixteen channel keys follow, numbered 1 through 8 with an A and a B for each, each
        /// behind its own property. There is no indexed accessor, so a caller holding a channel
        /// number must build the key text itself, for example number 3 with side B gives Ch3B, and
        /// pass it to ResourceManager.GetString.
        /// </summary>
        public static string Ch1A {
            get {
                return ResourceManager.GetString("Ch1A", resourceCulture);
            }
        }
        
        public static string Ch1B {
            get {
                return ResourceManager.GetString("Ch1B", resourceCulture);
            }
        }
        
        public static string Ch2A {
            get {
                return ResourceManager.GetString("Ch2A", resourceCulture);
            }
        }
        
        public static string Ch2B {
            get {
                return ResourceManager.GetString("Ch2B", resourceCulture);
            }
        }
        
        public static string Ch3A {
            get {
                return ResourceManager.GetString("Ch3A", resourceCulture);
            }
        }
        
        public static string Ch3B {
            get {
                return ResourceManager.GetString("Ch3B", resourceCulture);
            }
        }
        
        public static string Ch4A {
            get {
                return ResourceManager.GetString("Ch4A", resourceCulture);
            }
        }
        
        public static string Ch4B {
            get {
                return ResourceManager.GetString("Ch4B", resourceCulture);
            }
        }
        
        public static string Ch5A {
            get {
                return ResourceManager.GetString("Ch5A", resourceCulture);
            }
        }
        
        public static string Ch5B {
            get {
                return ResourceManager.GetString("Ch5B", resourceCulture);
            }
        }
        
        public static string Ch6A {
            get {
                return ResourceManager.GetString("Ch6A", resourceCulture);
            }
        }
        
        public static string Ch6B {
            get {
                return ResourceManager.GetString("Ch6B", resourceCulture);
            }
        }
        
        public static string Ch7A {
            get {
                return ResourceManager.GetString("Ch7A", resourceCulture);
            }
        }
        
        public static string Ch7B {
            get {
                return ResourceManager.GetString("Ch7B", resourceCulture);
            }
        }
        
        public static string Ch8A {
            get {
                return ResourceManager.GetString("Ch8A", resourceCulture);
            }
        }
        
        public static string Ch8B {
            get {
                return ResourceManager.GetString("Ch8B", resourceCulture);
            }
        }
        
        /// <summary>
        /// The language-name keys are looked up like any other: which language the returned text is
        /// written in depends on Culture, not on which of these properties is read.
        /// </summary>
        public static string Chinese {
            get {
                return ResourceManager.GetString("Chinese", resourceCulture);
            }
        }
        
        public static string Cobranet {
            get {
                return ResourceManager.GetString("Cobranet", resourceCulture);
            }
        }
        
        public static string CobranetDante {
            get {
                return ResourceManager.GetString("CobranetDante", resourceCulture);
            }
        }
        
        /// <summary>
        /// The casing inside this key differs from the keys just above and below it, which
        /// capitalize only the first letter of the same word; the lookup needs it exactly as
        /// written here.
        /// </summary>
        public static string CobraNetGroup {
            get {
                return ResourceManager.GetString("CobraNetGroup", resourceCulture);
            }
        }
        
        public static string CobranetIn {
            get {
                return ResourceManager.GetString("CobranetIn", resourceCulture);
            }
        }
        
        public static string CobranetOut {
            get {
                return ResourceManager.GetString("CobranetOut", resourceCulture);
            }
        }
        
        /// <summary>
        /// Two keys differ here only by the channel count in the middle of the name; each digit
        /// must match, so a mistyped count would fall through to null rather than to the
        /// neighbouring entry.
        /// </summary>
        public static string CobranetSoundcard16Channel {
            get {
                return ResourceManager.GetString("CobranetSoundcard16Channel", resourceCulture);
            }
        }
        
        public static string CobranetSoundcard8Channel {
            get {
                return ResourceManager.GetString("CobranetSoundcard8Channel", resourceCulture);
            }
        }
        
        public static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        public static string CS550PagingStation {
            get {
                return ResourceManager.GetString("CS550PagingStation", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string DAB1100CDCobranetDante {
            get {
                return ResourceManager.GetString("DAB1100CDCobranetDante", resourceCulture);
            }
        }
        
        public static string DAB1100DDDanteDante {
            get {
                return ResourceManager.GetString("DAB1100DDDanteDante", resourceCulture);
            }
        }
        
        public static string DAB1100DigitalAudioBridge {
            get {
                return ResourceManager.GetString("DAB1100DigitalAudioBridge", resourceCulture);
            }
        }
        
        /// <summary>
        /// The schedule words, this one and the weekly, monthly and yearly keys further down, are
        /// independent entries, so none is derived from another when a culture lacks one.
        /// </summary>
        public static string Daily {
            get {
                return ResourceManager.GetString("Daily", resourceCulture);
            }
        }
        
        public static string Dante {
            get {
                return ResourceManager.GetString("Dante", resourceCulture);
            }
        }
        
        public static string DanteDirect {
            get {
                return ResourceManager.GetString("DanteDirect", resourceCulture);
            }
        }
        
        public static string DanteIn {
            get {
                return ResourceManager.GetString("DanteIn", resourceCulture);
            }
        }
        
        public static string DanteOut {
            get {
                return ResourceManager.GetString("DanteOut", resourceCulture);
            }
        }
        
        public static string DanteSoundcard16Channel {
            get {
                return ResourceManager.GetString("DanteSoundcard16Channel", resourceCulture);
            }
        }
        
        public static string DanteSoundcard32Channel {
            get {
                return ResourceManager.GetString("DanteSoundcard32Channel", resourceCulture);
            }
        }
        
        public static string DanteSoundcard8Channel {
            get {
                return ResourceManager.GetString("DanteSoundcard8Channel", resourceCulture);
            }
        }
        
        public static string DeactivateGlobalActionZones {
            get {
                return ResourceManager.GetString("DeactivateGlobalActionZones", resourceCulture);
            }
        }
        
        public static string Delayed {
            get {
                return ResourceManager.GetString("Delayed", resourceCulture);
            }
        }
        
        public static string DelayedFromAlternateSource {
            get {
                return ResourceManager.GetString("DelayedFromAlternateSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// Separate from the Edit key below; each action word is its own entry, so both need
        /// entries for every culture that should show translated text.
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeviceSpecific {
            get {
                return ResourceManager.GetString("DeviceSpecific", resourceCulture);
            }
        }
        
        public static string DeviceTypeSpecific {
            get {
                return ResourceManager.GetString("DeviceTypeSpecific", resourceCulture);
            }
        }
        
        public static string DialNumber {
            get {
                return ResourceManager.GetString("DialNumber", resourceCulture);
            }
        }
        
        public static string Digest {
            get {
                return ResourceManager.GetString("Digest", resourceCulture);
            }
        }
        
        public static string DigitalAudioBus {
            get {
                return ResourceManager.GetString("DigitalAudioBus", resourceCulture);
            }
        }
        
        /// <summary>
        /// If the culture-specific entry exists but holds empty text, the lookup returns that empty
        /// text rather than falling back to a parent culture.
        /// </summary>
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        public static string Display {
            get {
                return ResourceManager.GetString("Display", resourceCulture);
            }
        }
        
        public static string DisplayZoneController {
            get {
                return ResourceManager.GetString("DisplayZoneController", resourceCulture);
            }
        }
        
        public static string DNA2404CAmplifier {
            get {
                return ResourceManager.GetString("DNA2404CAmplifier", resourceCulture);
            }
        }
        
        public static string DNA2404DAmplifier {
            get {
                return ResourceManager.GetString("DNA2404DAmplifier", resourceCulture);
            }
        }
        
        public static string DualChannel {
            get {
                return ResourceManager.GetString("DualChannel", resourceCulture);
            }
        }
        
        public static string DualChannelLineDriver {
            get {
                return ResourceManager.GetString("DualChannelLineDriver", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EmergencyRequest {
            get {
                return ResourceManager.GetString("EmergencyRequest", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the display text for this language name in the selected culture; it does not
        /// switch the culture itself, which only the Culture setter does.
        /// </summary>
        public static string English {
            get {
                return ResourceManager.GetString("English", resourceCulture);
            }
        }
        
        public static string Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }
        
        public static string External8000Device {
            get {
                return ResourceManager.GetString("External8000Device", resourceCulture);
            }
        }
        
        public static string ExternalSupervisedDevice {
            get {
                return ResourceManager.GetString("ExternalSupervisedDevice", resourceCulture);
            }
        }
        
        public static string ExternalTitanSource {
            get {
                return ResourceManager.GetString("ExternalTitanSource", resourceCulture);
            }
        }
        
        public static string ExternalTitanZone {
            get {
                return ResourceManager.GetString("ExternalTitanZone", resourceCulture);
            }
        }
        
        public static string ExternalViaExtensions {
            get {
                return ResourceManager.GetString("ExternalViaExtensions", resourceCulture);
            }
        }
        
        public static string ExternalViaTrunking {
            get {
                return ResourceManager.GetString("ExternalViaTrunking", resourceCulture);
            }
        }
        
        /// <summary>
        /// This and the True key further down compile as ordinary identifiers because C# keywords
        /// are lowercase. Callers get text, not a bool, and bool.Parse accepts only the words true
        /// and false in any casing, so localized text may not parse back.
        /// </summary>
        public static string False {
            get {
                return ResourceManager.GetString("False", resourceCulture);
            }
        }
        
        public static string FaultClear {
            get {
                return ResourceManager.GetString("FaultClear", resourceCulture);
            }
        }
        
        /// <summary>
        /// Despite the name, this only returns text; reading it throws only when the manager cannot
        /// locate the resource set at all.
        /// </summary>
        public static string FaultException {
            get {
                return ResourceManager.GetString("FaultException", resourceCulture);
            }
        }
        
        public static string FaultSet {
            get {
                return ResourceManager.GetString("FaultSet", resourceCulture);
            }
        }
        
        public static string Female {
            get {
                return ResourceManager.GetString("Female", resourceCulture);
            }
        }
        
        public static string Fixed {
            get {
                return ResourceManager.GetString("Fixed", resourceCulture);
            }
        }
        
        public static string FourButtonMic {
            get {
                return ResourceManager.GetString("FourButtonMic", resourceCulture);
            }
        }
        
        public static string French {
            get {
                return ResourceManager.GetString("French", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys such as this one begin with a letter before the digits, which keeps them legal C#
        /// identifiers; a key that began with a digit could not be used as a property name
        /// unchanged.
        /// </summary>
        public static string G722 {
            get {
                return ResourceManager.GetString("G722", resourceCulture);
            }
        }
        
        public static string GeneralPurposeOut {
            get {
                return ResourceManager.GetString("GeneralPurposeOut", resourceCulture);
            }
        }
        
        public static string Generic {
            get {
                return ResourceManager.GetString("Generic", resourceCulture);
            }
        }
        
        public static string GenericCobranetAudioSource {
            get {
                return ResourceManager.GetString("GenericCobranetAudioSource", resourceCulture);
            }
        }
        
        public static string GenericDanteDevice {
            get {
                return ResourceManager.GetString("GenericDanteDevice", resourceCulture);
            }
        }
        
        public static string GenericRtpDevice {
            get {
                return ResourceManager.GetString("GenericRtpDevice", resourceCulture);
            }
        }
        
        public static string GenericWebpage {
            get {
                return ResourceManager.GetString("GenericWebpage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the two neighbouring keys of the same style, this returns text only; no behaviour
        /// in this class depends on which of them is read.
        /// </summary>
        public static string Generous {
            get {
                return ResourceManager.GetString("Generous", resourceCulture);
            }
        }
        
        public static string German {
            get {
                return ResourceManager.GetString("German", resourceCulture);
            }
        }
        
        public static string Greedy {
            get {
                return ResourceManager.GetString("Greedy", resourceCulture);
            }
        }
        
        public static string Green {
            get {
                return ResourceManager.GetString("Green", resourceCulture);
            }
        }
        
        public static string HiPass {
            get {
                return ResourceManager.GetString("HiPass", resourceCulture);
            }
        }
        
        public static string HorizontalDesktopGooseneck {
            get {
                return ResourceManager.GetString("HorizontalDesktopGooseneck", resourceCulture);
            }
        }
        
        public static string HorizontalFlushMount {
            get {
                return ResourceManager.GetString("HorizontalFlushMount", resourceCulture);
            }
        }
        
        /// <summary>
        /// Short all-capital keys are matched as written; a lookup in lowercase would miss the
        /// entry because matching is case-sensitive by default.
        /// </summary>
        public static string ICM {
            get {
                return ResourceManager.GetString("ICM", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four keys share this prefix and differ only by their suffix; each is its own entry, so
        /// adding a further suffix means adding both an entry and a getter.
        /// </summary>
        public static string IEDPCM {
            get {
                return ResourceManager.GetString("IEDPCM", resourceCulture);
            }
        }
        
        public static string IEDPCM16 {
            get {
                return ResourceManager.GetString("IEDPCM16", resourceCulture);
            }
        }
        
        public static string IEDPCM32 {
            get {
                return ResourceManager.GetString("IEDPCM32", resourceCulture);
            }
        }
        
        public static string IEDPCMSW {
            get {
                return ResourceManager.GetString("IEDPCMSW", resourceCulture);
            }
        }
        
        public static string Indigo {
            get {
                return ResourceManager.GetString("Indigo", resourceCulture);
            }
        }
        
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        public static string Intercom {
            get {
                return ResourceManager.GetString("Intercom", resourceCulture);
            }
        }
        
        public static string IntercomGroup {
            get {
                return ResourceManager.GetString("IntercomGroup", resourceCulture);
            }
        }
        
        public static string InternalAudioDevice {
            get {
                return ResourceManager.GetString("InternalAudioDevice", resourceCulture);
            }
        }
        
        public static string InternalCobraNetSoundcard {
            get {
                return ResourceManager.GetString("InternalCobraNetSoundcard", resourceCulture);
            }
        }
        
        public static string InternalOnly {
            get {
                return ResourceManager.GetString("InternalOnly", resourceCulture);
            }
        }
        
        /// <summary>
        /// Entries for these keys that exist only in the neutral resources are returned unchanged
        /// for every culture until a culture-specific entry is added.
        /// </summary>
        public static string IPCSD1 {
            get {
                return ResourceManager.GetString("IPCSD1", resourceCulture);
            }
        }
        
        public static string IPCSD4 {
            get {
                return ResourceManager.GetString("IPCSD4", resourceCulture);
            }
        }
        
        public static string IPCSDTouch {
            get {
                return ResourceManager.GetString("IPCSDTouch", resourceCulture);
            }
        }
        
        public static string IPEndpointGroup {
            get {
                return ResourceManager.GetString("IPEndpointGroup", resourceCulture);
            }
        }
        
        public static string IPXSpeaker {
            get {
                return ResourceManager.GetString("IPXSpeaker", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text-style keys, this one and the bold, subscript and superscript ones, return words
        /// only; they apply no formatting to anything.
        /// </summary>
        public static string Italic {
            get {
                return ResourceManager.GetString("Italic", resourceCulture);
            }
        }
        
        public static string Korean {
            get {
                return ResourceManager.GetString("Korean", resourceCulture);
            }
        }
        
        public static string LeftJustified {
            get {
                return ResourceManager.GetString("LeftJustified", resourceCulture);
            }
        }
        
        public static string LI1516LogicInputDevice {
            get {
                return ResourceManager.GetString("LI1516LogicInputDevice", resourceCulture);
            }
        }
        
        public static string LinkwitzRiley {
            get {
                return ResourceManager.GetString("LinkwitzRiley", resourceCulture);
            }
        }
        
        public static string LIR1200LogicInputRelayOutput {
            get {
                return ResourceManager.GetString("LIR1200LogicInputRelayOutput", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four keys below build on this one, yet each is a separate entry; reading this property
        /// never returns or combines the longer ones.
        /// </summary>
        public static string Live {
            get {
                return ResourceManager.GetString("Live", resourceCulture);
            }
        }
        
        public static string LiveFromAlternateSource {
            get {
                return ResourceManager.GetString("LiveFromAlternateSource", resourceCulture);
            }
        }
        
        public static string LiveOrDelayed {
            get {
                return ResourceManager.GetString("LiveOrDelayed", resourceCulture);
            }
        }
        
        public static string LiveOrDelayedFromAlternateSource {
            get {
                return ResourceManager.GetString("LiveOrDelayedFromAlternateSource", resourceCulture);
            }
        }
        
        public static string LocalOnly {
            get {
                return ResourceManager.GetString("LocalOnly", resourceCulture);
            }
        }
        
        public static string LookHearDisplaySpeaker {
            get {
                return ResourceManager.GetString("LookHearDisplaySpeaker", resourceCulture);
            }
        }
        
        public static string LoPass {
            get {
                return ResourceManager.GetString("LoPass", resourceCulture);
            }
        }
        
        public static string LR1522LogicRelayModule {
            get {
                return ResourceManager.GetString("LR1522LogicRelayModule", resourceCulture);
            }
        }
        
        /// <summary>
        /// Independent of the other gender key; a culture translating one and not the other shows a
        /// mix of translated and neutral text.
        /// </summary>
        public static string Male {
            get {
                return ResourceManager.GetString("Male", resourceCulture);
            }
        }
        
        public static string MicOnly {
            get {
                return ResourceManager.GetString("MicOnly", resourceCulture);
            }
        }
        
        public static string Momentary {
            get {
                return ResourceManager.GetString("Momentary", resourceCulture);
            }
        }
        
        public static string Monitor {
            get {
                return ResourceManager.GetString("Monitor", resourceCulture);
            }
        }
        
        public static string Monthly {
            get {
                return ResourceManager.GetString("Monthly", resourceCulture);
            }
        }
        
        public static string MS524ButtonPagingStation {
            get {
                return ResourceManager.GetString("MS524ButtonPagingStation", resourceCulture);
            }
        }
        
        public static string MS525PagingStation {
            get {
                return ResourceManager.GetString("MS525PagingStation", resourceCulture);
            }
        }
        
        public static string MS528GraphicalPagingStation {
            get {
                return ResourceManager.GetString("MS528GraphicalPagingStation", resourceCulture);
            }
        }
        
        public static string MS571C {
            get {
                return ResourceManager.GetString("MS571C", resourceCulture);
            }
        }
        
        public static string MS571D {
            get {
                return ResourceManager.GetString("MS571D", resourceCulture);
            }
        }
        
        public static string MSG11001200MessageServer {
            get {
                return ResourceManager.GetString("MSG11001200MessageServer", resourceCulture);
            }
        }
        
        public static string Mute {
            get {
                return ResourceManager.GetString("Mute", resourceCulture);
            }
        }
        
        public static string MuteAll {
            get {
                return ResourceManager.GetString("MuteAll", resourceCulture);
            }
        }
        
        public static string NA1542DNetworkAmplifier {
            get {
                return ResourceManager.GetString("NA1542DNetworkAmplifier", resourceCulture);
            }
        }
        
        public static string NA1542NetworkAmplifier {
            get {
                return ResourceManager.GetString("NA1542NetworkAmplifier", resourceCulture);
            }
        }
        
        public static string NA1581DNetworkAmplifier {
            get {
                return ResourceManager.GetString("NA1581DNetworkAmplifier", resourceCulture);
            }
        }
        
        public static string NA1581NetworkAmplifier {
            get {
                return ResourceManager.GetString("NA1581NetworkAmplifier", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the looked-up text when the entry exists; the word in the key says nothing about
        /// the result, which is null only when the key has no entry anywhere.
        /// </summary>
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NormalRequest {
            get {
                return ResourceManager.GetString("NormalRequest", resourceCulture);
            }
        }
        
        public static string Notch {
            get {
                return ResourceManager.GetString("Notch", resourceCulture);
            }
        }
        
        public static string ObvoRaEdu {
            get {
                return ResourceManager.GetString("ObvoRaEdu", resourceCulture);
            }
        }
        
        /// <summary>
        /// These on and off keys are plain text, with no tie to any boolean or toggle state held in
        /// this class.
        /// </summary>
        public static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }
        
        public static string On {
            get {
                return ResourceManager.GetString("On", resourceCulture);
            }
        }
        
        public static string Orange {
            get {
                return ResourceManager.GetString("Orange", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys that name codecs or standards are treated like every other key: the returned text
        /// comes from the resources and may be translated per culture.
        /// </summary>
        public static string PCMA {
            get {
                return ResourceManager.GetString("PCMA", resourceCulture);
            }
        }
        
        public static string PCMU {
            get {
                return ResourceManager.GetString("PCMU", resourceCulture);
            }
        }
        
        public static string Peaking {
            get {
                return ResourceManager.GetString("Peaking", resourceCulture);
            }
        }
        
        public static string Pid {
            get {
                return ResourceManager.GetString("Pid", resourceCulture);
            }
        }
        
        public static string Pink {
            get {
                return ResourceManager.GetString("Pink", resourceCulture);
            }
        }
        
        public static string PlayVisualMessage {
            get {
                return ResourceManager.GetString("PlayVisualMessage", resourceCulture);
            }
        }
        
        public static string Prerecorded {
            get {
                return ResourceManager.GetString("Prerecorded", resourceCulture);
            }
        }
        
        public static string PrerecordedCustom {
            get {
                return ResourceManager.GetString("PrerecordedCustom", resourceCulture);
            }
        }
        
        public static string PromptForRoomNumber {
            get {
                return ResourceManager.GetString("PromptForRoomNumber", resourceCulture);
            }
        }
        
        public static string PromptForZone {
            get {
                return ResourceManager.GetString("PromptForZone", resourceCulture);
            }
        }
        
        public static string PromptForZoneGroup {
            get {
                return ResourceManager.GetString("PromptForZoneGroup", resourceCulture);
            }
        }
        
        public static string Proxy {
            get {
                return ResourceManager.GetString("Proxy", resourceCulture);
            }
        }
        
        public static string Pulsating {
            get {
                return ResourceManager.GetString("Pulsating", resourceCulture);
            }
        }
        
        public static string RecordTake {
            get {
                return ResourceManager.GetString("RecordTake", resourceCulture);
            }
        }
        
        public static string Red {
            get {
                return ResourceManager.GetString("Red", resourceCulture);
            }
        }
        
        public static string Relative {
            get {
                return ResourceManager.GetString("Relative", resourceCulture);
            }
        }
        
        public static string RemoteOnly {
            get {
                return ResourceManager.GetString("RemoteOnly", resourceCulture);
            }
        }
        
        public static string RemoteOrLocal {
            get {
                return ResourceManager.GetString("RemoteOrLocal", resourceCulture);
            }
        }
        
        /// <summary>
        /// A key mixing capitals and lowercase letters with digits must keep this exact form; the
        /// lookup would not match a variant written all in capitals.
        /// </summary>
        public static string Rfc2833 {
            get {
                return ResourceManager.GetString("Rfc2833", resourceCulture);
            }
        }
        
        public static string RightJustified {
            get {
                return ResourceManager.GetString("RightJustified", resourceCulture);
            }
        }
        
        public static string Rpid {
            get {
                return ResourceManager.GetString("Rpid", resourceCulture);
            }
        }
        
        public static string RTP {
            get {
                return ResourceManager.GetString("RTP", resourceCulture);
            }
        }
        
        public static string Scrooge {
            get {
                return ResourceManager.GetString("Scrooge", resourceCulture);
            }
        }
        
        public static string SecureMics {
            get {
                return ResourceManager.GetString("SecureMics", resourceCulture);
            }
        }
        
        public static string SecurityCamera {
            get {
                return ResourceManager.GetString("SecurityCamera", resourceCulture);
            }
        }
        
        public static string SingleChannel {
            get {
                return ResourceManager.GetString("SingleChannel", resourceCulture);
            }
        }
        
        public static string Slaved {
            get {
                return ResourceManager.GetString("Slaved", resourceCulture);
            }
        }
        
        /// <summary>
        /// Starts with a lowercase letter, which is still a legal identifier; the resource entry
        /// must also start with a lowercase letter for the lookup to succeed, and the same holds
        /// for the key that follows.
        /// </summary>
        public static string sm16Group {
            get {
                return ResourceManager.GetString("sm16Group", resourceCulture);
            }
        }
        
        public static string sm32Group {
            get {
                return ResourceManager.GetString("sm32Group", resourceCulture);
            }
        }
        
        public static string SMS {
            get {
                return ResourceManager.GetString("SMS", resourceCulture);
            }
        }
        
        public static string Solid {
            get {
                return ResourceManager.GetString("Solid", resourceCulture);
            }
        }
        
        public static string SoundMasking {
            get {
                return ResourceManager.GetString("SoundMasking", resourceCulture);
            }
        }
        
        public static string Spanish {
            get {
                return ResourceManager.GetString("Spanish", resourceCulture);
            }
        }
        
        public static string Specific {
            get {
                return ResourceManager.GetString("Specific", resourceCulture);
            }
        }
        
        public static string SRM {
            get {
                return ResourceManager.GetString("SRM", resourceCulture);
            }
        }
        
        public static string StartEvent {
            get {
                return ResourceManager.GetString("StartEvent", resourceCulture);
            }
        }
        
        /// <summary>
        /// Abbreviated keys are matched only in their abbreviated form; a lookup of the spelled-out
        /// word would find a different entry, or none.
        /// </summary>
        public static string StopAnnc {
            get {
                return ResourceManager.GetString("StopAnnc", resourceCulture);
            }
        }
        
        public static string Subscript {
            get {
                return ResourceManager.GetString("Subscript", resourceCulture);
            }
        }
        
        public static string Superscript {
            get {
                return ResourceManager.GetString("Superscript", resourceCulture);
            }
        }
        
        /// <summary>
        /// Several keys with this letter prefix follow; each differs only in its digits and suffix
        /// and resolves to its own entry.
        /// </summary>
        public static string T112 {
            get {
                return ResourceManager.GetString("T112", resourceCulture);
            }
        }
        
        public static string T112C {
            get {
                return ResourceManager.GetString("T112C", resourceCulture);
            }
        }
        
        public static string T1202 {
            get {
                return ResourceManager.GetString("T1202", resourceCulture);
            }
        }
        
        public static string T2LD {
            get {
                return ResourceManager.GetString("T2LD", resourceCulture);
            }
        }
        
        public static string T302 {
            get {
                return ResourceManager.GetString("T302", resourceCulture);
            }
        }
        
        public static string T602 {
            get {
                return ResourceManager.GetString("T602", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four keys here differ only by the width number in the middle; as with the channel keys,
        /// there is no indexed accessor, so code holding the number must build the key text itself.
        /// </summary>
        public static string T9008DSPZoneRouter {
            get {
                return ResourceManager.GetString("T9008DSPZoneRouter", resourceCulture);
            }
        }
        
        public static string T9016DSPZoneRouter {
            get {
                return ResourceManager.GetString("T9016DSPZoneRouter", resourceCulture);
            }
        }
        
        public static string T9016RYTitanRelayDevice {
            get {
                return ResourceManager.GetString("T9016RYTitanRelayDevice", resourceCulture);
            }
        }
        
        public static string T9024DSPZoneRouter {
            get {
                return ResourceManager.GetString("T9024DSPZoneRouter", resourceCulture);
            }
        }
        
        public static string T9032DSPZoneRouter {
            get {
                return ResourceManager.GetString("T9032DSPZoneRouter", resourceCulture);
            }
        }
        
        public static string T9032LVIOTitanLogicVoltageIo {
            get {
                return ResourceManager.GetString("T9032LVIOTitanLogicVoltageIo", resourceCulture);
            }
        }
        
        public static string T9032MTTitanMonitorTestDevice {
            get {
                return ResourceManager.GetString("T9032MTTitanMonitorTestDevice", resourceCulture);
            }
        }
        
        public static string T9032NSTitanNoiseSensorDevice {
            get {
                return ResourceManager.GetString("T9032NSTitanNoiseSensorDevice", resourceCulture);
            }
        }
        
        public static string T9032RYTitanRelayDevice {
            get {
                return ResourceManager.GetString("T9032RYTitanRelayDevice", resourceCulture);
            }
        }
        
        public static string T9040NLRTitanNoiseLogicandRelayDevice {
            get {
                return ResourceManager.GetString("T9040NLRTitanNoiseLogicandRelayDevice", resourceCulture);
            }
        }
        
        public static string T9116TitanZoneOutputDevice {
            get {
                return ResourceManager.GetString("T9116TitanZoneOutputDevice", resourceCulture);
            }
        }
        
        public static string T9160MT48TitanDigitalAmplifierFrame {
            get {
                return ResourceManager.GetString("T9160MT48TitanDigitalAmplifierFrame", resourceCulture);
            }
        }
        
        public static string T9160TitanDigitalAmplifierFrame {
            get {
                return ResourceManager.GetString("T9160TitanDigitalAmplifierFrame", resourceCulture);
            }
        }
        
        public static string T9161TitanTransitDigitalAmplifierFrame {
            get {
                return ResourceManager.GetString("T9161TitanTransitDigitalAmplifierFrame", resourceCulture);
            }
        }
        
        public static string Tcp {
            get {
                return ResourceManager.GetString("Tcp", resourceCulture);
            }
        }
        
        public static string TEL1100TelephoneInterface {
            get {
                return ResourceManager.GetString("TEL1100TelephoneInterface", resourceCulture);
            }
        }
        
        /// <summary>
        /// Paired with the False key above; the two are separate entries, so a culture can
        /// translate one and not the other, in which case the untranslated one falls back to the
        /// neutral text.
        /// </summary>
        public static string True {
            get {
                return ResourceManager.GetString("True", resourceCulture);
            }
        }
        
        public static string UsbDanteSoundcard {
            get {
                return ResourceManager.GetString("UsbDanteSoundcard", resourceCulture);
            }
        }
        
        public static string VerticalFlushMount {
            get {
                return ResourceManager.GetString("VerticalFlushMount", resourceCulture);
            }
        }
        
        public static string Violet {
            get {
                return ResourceManager.GetString("Violet", resourceCulture);
            }
        }
        
        public static string Visual {
            get {
                return ResourceManager.GetString("Visual", resourceCulture);
            }
        }
        
        public static string VoipIn {
            get {
                return ResourceManager.GetString("VoipIn", resourceCulture);
            }
        }
        
        public static string VoipOut {
            get {
                return ResourceManager.GetString("VoipOut", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup pattern as the other schedule words: read on every call, passed the shared
        /// culture, and null only if the key is absent from every culture.
        /// </summary>
        public static string Weekly {
            get {
                return ResourceManager.GetString("Weekly", resourceCulture);
            }
        }
        
        public static string White {
            get {
                return ResourceManager.GetString("White", resourceCulture);
            }
        }
        
        public static string Yearly {
            get {
                return ResourceManager.GetString("Yearly", resourceCulture);
            }
        }
        
        public static string Yellow {
            get {
                return ResourceManager.GetString("Yellow", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and the one that follows are distinct; GetString matches whole names, so the
        /// longer key is never reached by adding a suffix to this one.
        /// </summary>
        public static string Zone {
            get {
                return ResourceManager.GetString("Zone", resourceCulture);
            }
        }
        
        public static string ZoneGroup {
            get {
                return ResourceManager.GetString("ZoneGroup", resourceCulture);
            }
        }
        
        public static string ZOP1544 {
            get {
                return ResourceManager.GetString("ZOP1544", resourceCulture);
            }
        }
        
        /// <summary>
        /// Adding a string means adding a resource entry under the exact key and a getter in this
        /// same pattern; a getter whose key has no entry compiles without complaint and returns
        /// null at run time.
        /// </summary>
        public static string ZOP1544C {
            get {
                return ResourceManager.GetString("ZOP1544C", resourceCulture);
            }
        }
    }
}
