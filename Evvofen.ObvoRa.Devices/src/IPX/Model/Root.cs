/*
 * Json.NET model of a full device configuration document. Root has one property per top-level
 * section, each mapped by JsonProperty to the exact key name, and the classes here describe some
 * of those sections. Unlike the DataContract models, these members are non-nullable ints and
 * bools, so a key missing from the JSON deserializes to 0 or false and cannot be told apart from
 * an explicit value. Several classes parallel DataContract ones but use slightly different key
 * names and types.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;



namespace Evvofen.ObvoRa.Devices.IPX.Model

{
    public class SAAnnounce
    {
        /// <summary>
        /// This has the same fields as Saannounce plus ServerPort, with non-nullable types instead
        /// of nullable ones.
        /// </summary>
        [JsonProperty("BlueFlasherPriority")]
        public int BlueFlasherPriority { get; set; }

        [JsonProperty("Enable")]
        public bool Enable { get; set; }

        [JsonProperty("EnablePriorityStrobing")]
        public bool EnablePriorityStrobing { get; set; }

        [JsonProperty("GreenFlasherPriority")]
        public int GreenFlasherPriority { get; set; }

        /// <summary>
        /// The elements are kept as object, so each entry keeps whatever JSON shape the device
        /// sends.
        /// </summary>
        [JsonProperty("LCDColorByPriority")]
        public List<object> LCDColorByPriority { get; set; }

        [JsonProperty("NotifierAddress")]
        public string NotifierAddress { get; set; }

        [JsonProperty("Priority")]
        public int Priority { get; set; }

        [JsonProperty("RedFlasherPriority")]
        public int RedFlasherPriority { get; set; }

        [JsonProperty("RelayPriorityThreshold")]
        public int RelayPriorityThreshold { get; set; }

        [JsonProperty("ServerPort")]
        public int ServerPort { get; set; }

        [JsonProperty("VolumeOffset")]
        public int VolumeOffset { get; set; }
    }

    public class Password
    {
        /// <summary>
        /// The keys are lowercase here, while PasswordInfo uses the default capitalised member
        /// names.
        /// </summary>
        [JsonProperty("encrypted")]
        public bool Encrypted { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class Security
    {
        /// <summary>
        /// The key here is HTTPSEnable, whereas the matching member in SecurityInfo is HttpsEnable.
        /// </summary>
        [JsonProperty("HTTPSEnable")]
        public bool HTTPSEnable { get; set; }

        [JsonProperty("KeyAuthenticationEnable")]
        public bool KeyAuthenticationEnable { get; set; }

        [JsonProperty("Password")]
        public Password Password { get; set; }

        [JsonProperty("UserName")]
        public string UserName { get; set; }
    }

    public class IpxSensors
    {
        [JsonProperty("SensorActivationDelay")]
        public int SensorActivationDelay { get; set; }

        [JsonProperty("Sensors")]
        public List<IpxSensor> Sensors { get; set; }
    }

    public class IpxSensor
    {
        [JsonProperty("ActivateRelay")]
        public bool ActivateRelay { get; set; }

        /// <summary>
        /// AudioFile is an int here, while Sensor holds it as a string. DialOutExtension is the
        /// reverse: a string here and an int? in Sensor.
        /// </summary>
        [JsonProperty("AudioFile")]
        public int AudioFile { get; set; }

        [JsonProperty("DialOutExtension")]
        public string DialOutExtension { get; set; }

        [JsonProperty("DialOutID")]
        public string DialOutID { get; set; }

        [JsonProperty("LevelTrigger")]
        public bool LevelTrigger { get; set; }

        [JsonProperty("MakeCallToExtension")]
        public bool MakeCallToExtension { get; set; }

        [JsonProperty("PlayLocalAudio")]
        public bool PlayLocalAudio { get; set; }

        [JsonProperty("RelayPulseDuration")]
        public int RelayPulseDuration { get; set; }

        [JsonProperty("RepeatSensorMessage")]
        public int RepeatSensorMessage { get; set; }

        [JsonProperty("TriggerType")]
        public int TriggerType { get; set; }
    }

    public class Time
    {
        [JsonProperty("Location")]
        public string Location { get; set; }

        [JsonProperty("NTPServer")]
        public string NTPServer { get; set; }

        /// <summary>
        /// The period is an int, and this class neither states nor checks its unit.
        /// </summary>
        [JsonProperty("NTPServerUpdatePeriod")]
        public int NTPServerUpdatePeriod { get; set; }

        [JsonProperty("PeriodicallySyncWithNTPServer")]
        public bool PeriodicallySyncWithNTPServer { get; set; }

        [JsonProperty("PosixTimezone")]
        public string PosixTimezone { get; set; }

        [JsonProperty("UseNTPOnBoot")]
        public bool UseNTPOnBoot { get; set; }
    }

    /// <summary>
    /// Inside this namespace the name Version resolves to this class rather than System.Version,
    /// because types in the enclosing namespace take precedence over those brought in by using
    /// System.
    /// </summary>
    public class Version
    {
        [JsonProperty("AppVersion")]
        public string AppVersion { get; set; }

        [JsonProperty("LoadedVersion")]
        public string LoadedVersion { get; set; }
    }

    /// <summary>
    /// Each section is a reference that may be null. A section absent from the JSON leaves its
    /// property null, so callers must check before reading nested values.
    /// </summary>
    public class Root
    {
        [JsonProperty("CallManager")]
        public CallManager CallManager { get; set; }

        [JsonProperty("Device")]
        public Device Device { get; set; }

        [JsonProperty("Display")]
        public Display Display { get; set; }

        /// <summary>
        /// Because JsonProperty fixes the key, renaming a property alone leaves its JSON mapping
        /// unchanged.
        /// </summary>
        [JsonProperty("EVVOFEN24")]
        public EVVOFEN24 EVVOFEN24 { get; set; }

        [JsonProperty("InformaCast")]
        public InformaCast InformaCast { get; set; }

        [JsonProperty("Multicast")]
        public Multicast Multicast { get; set; }

        [JsonProperty("Network")]
        public Network Network { get; set; }

        [JsonProperty("PacketCapture")]
        public PacketCapture PacketCapture { get; set; }

        [JsonProperty("Provisioning")]
        public IpxProvisioning Provisioning { get; set; }

        [JsonProperty("RTP")]
        public RTP RTP { get; set; }

        [JsonProperty("Relay")]
        public Relay Relay { get; set; }

        [JsonProperty("RemoteLogging")]
        public RemoteLogging RemoteLogging { get; set; }

        [JsonProperty("SAAnnounce")]
        public SAAnnounce SAAnnounce { get; set; }

        [JsonProperty("Security")]
        public Security Security { get; set; }

        [JsonProperty("Sensors")]
        public IpxSensors Sensors { get; set; }

        [JsonProperty("Time")]
        public Time Time { get; set; }

        [JsonProperty("Version")]
        public Version Version { get; set; }
    }
}
