using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Ambient noise controlled output. Each tuning value exists both as a cached property and as
    /// an async get and set pair against the device. The value types differ per setting: byte for
    /// calibration constant and sensor threshold, ushort for attack and release seconds, double for
    /// scaling and gain limits.
    /// </summary>
    public interface IAmbientChannel : IAudioOutputChannel
    {
        /// <summary>
        /// Gets or sets a value indicating whether the ambient noise sensor is enabled for the device.
        /// </summary>
        bool CalibrateEnabled { get; set; }

        /// <summary>
        /// Gets or sets the current processing mode for ambient audio.
        /// </summary>
        AmbientMode ProcessingMode { get; set; }

        /// <summary>
        /// Gets or sets the collection of ambient sensor descriptors associated with the device.
        /// </summary>
        List<IAmbientSensorDescriptor> NoiseSensorDescriptors { get; set; }

        /// <summary>
        /// Gets or sets the identifier for the slave zone.
        /// </summary>
        uint SlaveZoneID { get; set; }

        /// <summary>
        /// Gets or sets the scaling constant used in calculations within the system.
        /// </summary>
        double ScalingConstant { get; set; }

        /// <summary>
        /// Gets or sets the calibration constant used to adjust or normalize a value.
        /// </summary>
        byte CalibrationConstant { get; set; }

        /// <summary>
        /// Gets or sets the attack time, in seconds, for the audio processing channel.
        /// </summary>
        ushort AttackSeconds { get; set; }

        /// <summary>
        /// Gets or sets the release time, in seconds, for the audio channel.
        /// </summary>
        ushort ReleaseSeconds { get; set; }

        /// <summary>
        /// Gets or sets the threshold value used by the sensor to detect events.
        /// </summary>
        byte SensorThreshold { get; set; }

        /// <summary>
        /// Gets or sets the maximum gain range, in decibels, that can be applied to the input signal.
        /// </summary>
        double LimitGainRange { get; set; }

        /// <summary>
        /// Asynchronously enables or disables the calibration process.
        /// </summary>
        /// <remarks>Enabling calibration may initiate a sequence of hardware checks or adjustments.  Ensure
        /// that the device is properly connected and in a safe state before enabling calibration.</remarks>
        /// <param name="enable">true to enable calibration; false to disable calibration.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetCalibrateEnabledAsync(bool enable);

        /// <summary>
        /// Asynchronously retrieves a value indicating whether calibration is currently enabled.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains <see langword="true"/> if
        /// calibration is enabled; otherwise, <see langword="false"/>.</returns>
        Task<bool> GetCalibrateEnabledAsync();

        /// <summary>
        /// Asynchronously sets the processing mode for the ambient audio effect.
        /// </summary>
        /// <remarks>Changing the processing mode may result in a perceptible change to the audio
        /// output.</remarks>
        /// <param name="mode">The processing mode to apply to the ambient audio effect.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetProcessingModeAsync(AmbientMode mode);

        /// <summary>
        /// Asynchronously retrieves the current ambient audio processing mode.
        /// </summary>
        /// <remarks>Use this method to determine how the device is currently processing ambient audio,
        /// which can affect audio playback or recording behavior.</remarks>
        /// <returns>A task that represents the asynchronous operation. The task result contains the current ambient audio
        /// processing mode as a value of the AmbientMode enumeration.</returns>
        Task<AmbientMode> GetProcessingModeAsync();

        /// <summary>
        /// Asynchronously sets the device descriptor for ambient noise sensors.
        /// </summary>
        /// <param name="sensors">A list of ambient sensor descriptors representing the noise sensors to be configured. Cannot be null.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetNoiseSensorDeviceDescriptorAsync(List<IAmbientSensorDescriptor> sensors);

        /// <summary>
        /// Asynchronously retrieves the device descriptor containing information about the noise sensor.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains a list of ambient sensor
        /// descriptors describing the noise sensor device.</returns>
        Task<List<IAmbientSensorDescriptor>> GetNoiseSensorDeviceDescriptorAsync();

        /// <summary>
        /// Asynchronously sets the identifier for the slave zone on a multi ambient channel zone device
        /// </summary>
        /// <param name="slaveZoneID">The unique identifier to assign to the slave zone. Must be a non-zero integer.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetSlaveZoneIDAsync(uint slaveZoneID);

        /// <summary>
        /// Asynchronously retrieves the unique identifier of the slave zone.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the unique identifier of the slave
        /// zone.</returns>
        Task<uint> GetSlaveZoneIDAsync();

        /// <summary>
        /// Asynchronously sets the scaling constant used in calculations.
        /// </summary>
        /// <param name="scalingConstant">The scaling constant value to apply. Must be a finite number.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetScalingConstantAsync(double scalingConstant);

        /// <summary>
        /// Asynchronously retrieves the scaling constant used in calculations.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the scaling constant as a
        /// double value.</returns>
        Task<double> GetScalingConstantAsync();

        /// <summary>
        /// Asynchronously sets the calibration constant used for device calibration.
        /// </summary>
        /// <param name="calibrationConstant">The calibration constant value to apply. Must be greater than or equal to zero.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetCalibrationConstantAsync(byte calibrationConstant);

        /// <summary>
        /// Asynchronously retrieves the calibration constant used for device calibration.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the calibration constant as a 
        /// byte value.</returns>
        Task<byte> GetCalibrationConstantAsync();

        /// <summary>
        /// Asynchronously sets the attack time, in seconds, to be used by the system.
        /// </summary>
        /// <param name="attackSeconds">The quantity of seconds to use as the attack time. Must be a non-negative value.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetAttackSecondsAsync(ushort attackSeconds);

        /// <summary>
        /// Asynchronously retrieves the number of seconds required for the attack phase.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the number of seconds required
        /// for the attack phase, as a <see cref="ushort"/> value.</returns>
        Task<ushort> GetAttackSecondsAsync();

        /// <summary>
        /// Asynchronously sets the release time, in seconds, to the specified value.
        /// </summary>
        /// <param name="releaseSeconds">The release time, in seconds. Must be a non-negative value.</param>
        /// <returns>A task that represents the asynchronous operation of setting the release time.</returns>
        Task SetReleaseSecondsAsync(ushort releaseSeconds);

        /// <summary>
        /// Asynchronously retrieves the release time, in seconds, for the current operation.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the release time in seconds as a
        /// <see cref="ushort"/>.</returns>
        Task<ushort> GetReleaseSecondsAsync();

        /// <summary>
        /// Asynchronously sets the sensor threshold value for the device.
        /// </summary>
        /// <param name="sensorThreshold">The threshold value to apply to the sensor. Must be a non-negative byte value that meets device-specific
        /// requirements.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetSensorThresholdAsync(byte sensorThreshold);

        /// <summary>
        /// Asynchronously retrieves the current sensor threshold value.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the current sensor threshold
        /// value.</returns>
        Task<byte> GetSensorThresholdAsync();

        /// <summary>
        /// Asynchronously sets the limit gain range for audio processing.
        /// </summary>
        /// <param name="limitGainRange">The maximum gain range, in decibels, to be applied during audio processing. Must be a non-negative
        /// value.</param>
        /// <returns>A task that represents the asynchronous operation of setting the limit gain range.</returns>
        Task SetLimitGainRangeAsync(double limitGainRange);

        /// <summary>
        /// Asynchronously retrieves the limit gain range value.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the limit gain range as a double
        /// value.</returns>
        Task<double> GetLimitGainRangeAsync();

        /// <summary>
        /// Retrieves the current volume level of the program audio source.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the program audio level as a
        /// double value.</returns>
        Task<double> GetProgramLevelAsync();

        /// <summary>
        /// Reads the combined level reported by the remote noise sensors.
        /// </summary>
        Task<double> GetCombinedRemoteLevelAsync();

        /// <summary>
        /// Reads the gain the ambient processing is currently applying.
        /// </summary>
        Task<double> GetCurrentGainAsync();

        /// <summary>
        /// Reads the overall resulting level.
        /// </summary>
        Task<double> GetOverallLevelAsync();

        /// <summary>
        /// Starts repeated reads whose results are delivered to the callback. The returned
        /// SemaphoreSlim is the caller's handle on that polling.
        /// </summary>
        SemaphoreSlim StartAmbientPolling(Action<AmbientResult> callback);

    }
}
