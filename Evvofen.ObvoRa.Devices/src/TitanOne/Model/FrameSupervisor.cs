using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// Frame-wide settings and readings; int? members are null when not reported.
    /// </summary>
    [DataContract]
    public class FrameSupervisor
    {
        /// <summary>
        /// Gets or sets the value for AlertEnable.
        /// </summary>
        [DataMember]
        public int? AlertEnable { get; set; }

        /// <summary>
        /// Gets or sets the value for AlertSilence.
        /// </summary>
        [DataMember]
        public int? AlertSilence { get; set; }

        /// <summary>
        /// Gets or sets the value for AveragePowerConsumption.
        /// </summary>
        [DataMember]
        public int? AveragePowerConsumption { get; set; }

        /// <summary>
        /// Gets or sets the value for AverageTemperature.
        /// </summary>
        [DataMember]
        public int? AverageTemperature { get; set; }

        /// <summary>
        /// Gets or sets the value for CrashLogs.
        /// </summary>
        [DataMember]
        public int? CrashLogs { get; set; }

        /// <summary>
        /// Gets or sets the value for DoorSwitch.
        /// </summary>
        [DataMember]
        public int? DoorSwitch { get; set; }

        /// <summary>
        /// Gets or sets the value for FanControl.
        /// </summary>
        [DataMember]
        public int? FanControl { get; set; }

        /// <summary>
        /// Gets or sets the value for FanSpeedFault.
        /// </summary>
        [DataMember]
        public int? FanSpeedFault { get; set; }

        /// <summary>
        /// Gets or sets the value for FanSpeedReading.
        /// </summary>
        [DataMember]
        public int? FanSpeedReading { get; set; }

        /// <summary>
        /// Gets or sets the value for FanSpeedSetting.
        /// </summary>
        [DataMember]
        public int? FanSpeedSetting { get; set; }

        /// <summary>
        /// Gets or sets the value for FaultData.
        /// </summary>
        [DataMember]
        public string FaultData { get; set; }

        /// <summary>
        /// Gets or sets the value for FrameCriticalTemp.
        /// </summary>
        [DataMember]
        public int? FrameCriticalTemp { get; set; }

        /// <summary>
        /// Gets or sets the value for FrameWarningTemp.
        /// </summary>
        [DataMember]
        public int? FrameWarningTemp { get; set; }

        /// <summary>
        /// Gets or sets the value for GeneralFault.
        /// </summary>
        [DataMember]
        public int? GeneralFault { get; set; }

        /// <summary>
        /// Gets or sets the value for Location.
        /// </summary>
        [DataMember]
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the value for Name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value for PeakTemperature.
        /// </summary>
        [DataMember]
        public int? PeakTemperature { get; set; }

        /// <summary>
        /// Gets or sets the value for PowerBackup.
        /// </summary>
        [DataMember]
        public int? PowerBackup { get; set; }

        /// <summary>
        /// Gets or sets the value for PowerBackupAuto.
        /// </summary>
        [DataMember]
        public int? PowerBackupAuto { get; set; }

        /// <summary>
        /// Gets or sets the value for PowerGroup1.
        /// </summary>
        [DataMember]
        public int? PowerGroup1 { get; set; }

        /// <summary>
        /// Gets or sets the value for PowerGroup2.
        /// </summary>
        [DataMember]
        public int? PowerGroup2 { get; set; }

        /// <summary>
        /// Gets or sets the value for PowerSaveMode.
        /// </summary>
        [DataMember]
        public int? PowerSaveMode { get; set; }

        /// <summary>
        /// Gets or sets the value for SaveSettings.
        /// </summary>
        [DataMember]
        public int? SaveSettings { get; set; }

        /// <summary>
        /// Gets or sets the value for SelfIdentify.
        /// </summary>
        [DataMember]
        public int? SelfIdentify { get; set; }

        /// <summary>
        /// Gets or sets the value for Uptime.
        /// </summary>
        [DataMember]
        public int? Uptime { get; set; }
    }
}
