using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    /// <summary>
    /// Defines the contract for a CobraNet receiver channel, providing methods to configure and retrieve the audio
    /// bundle and sub-channel mappings.
    /// </summary>
    /// <remarks>
    /// Use this interface to configure CobraNet receiver channels, including
    /// setting the transmitter bundle and sub-channel mapping. All methods are asynchronous, supporting non-blocking
    /// communication with the device.
    /// </remarks>
    public interface ICobranetReceiver
    {
        /// <summary>
        /// Gets or sets the bundle number associated with the CobraNet audio channel.
        /// </summary>
        /// <remarks>Bundling allows multiple audio streams to be grouped and managed as a single unit on
        /// a CobraNet network. Setting or changing the bundle number may affect how audio is routed and processed by
        /// connected devices. Ensure that all devices in the signal chain support the specified bundle
        /// configuration.</remarks>
        int Bundle { get; set; }

        /// <summary>
        /// Asynchronously sets the bundle identifier for the current instance.
        /// </summary>
        /// <param name="bundle">The identifier for the bundle to be assigned. Must be a valid bundle number supported by the system.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetBundleAsync(int bundle);

        /// <summary>
        /// Asynchronously retrieves the current bundle identifier associated with the instance.
        /// </summary>
        /// <remarks>The returned value may depend on the implementation and should be validated to ensure
        /// it corresponds to a valid bundle in your context.</remarks>
        /// <returns>A task that represents the asynchronous operation. The task result contains the bundle identifier as an
        /// integer. Returns 0 if no bundle is available.</returns>
        Task<int> GetBundleAsync();

        /// <summary>
        /// Gets the available mappings for the audio subchannels of the device.
        /// </summary>
        /// <remarks>Use this property to retrieve information about all subchannel mappings supported by
        /// the device. The returned array can be used to determine the capabilities and routing options for each
        /// subchannel.</remarks>
        CobranetAudioReceivingChannel[] SubMaps { get; }

        /// <summary>
        /// Asynchronously sets all submaps for the current channel.
        /// </summary>
        /// <param name="subMaps">An array of CobranetAudioReceivingChannel objects representing the new submaps to assign. Cannot be null.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetAllSubMapsAsync(CobranetAudioReceivingChannel[] subMaps);

        /// <summary>
        /// Asynchronously retrieves all available submaps for the CobraNet audio receiving channel.
        /// </summary>
        /// <remarks>The returned array contains all submaps associated with the current audio receiving
        /// channel, allowing for inspection or enumeration of available submaps.</remarks>
        /// <returns>A task that represents the asynchronous operation. The task result contains an array of
        /// CobranetAudioReceivingChannel objects representing all submaps.</returns>
        Task<CobranetAudioReceivingChannel[]> GetAllSubMapsAsync();

        /// <summary>
        /// Asynchronously sets the sub-map for the specified channel number.
        /// </summary>
        /// <param name="channelNumber">The zero-based index of the channel for which to set the sub-map. Must be a valid channel number within the
        /// supported range.</param>
        /// <param name="subMap">The sub-map configuration to apply to the specified channel.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetSubMapAsync(int channelNumber, CobranetAudioReceivingChannel subMap);

        /// <summary>
        /// Asynchronously retrieves the sub-map associated with the specified channel number.
        /// </summary>
        /// <param name="channelNumber">The zero-based index of the channel for which to retrieve the sub-map. Must be a valid channel number within
        /// the available range.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the sub-map for the specified
        /// channel.</returns>
        Task<CobranetAudioReceivingChannel> GetSubMapAsync(int channelNumber);

        /// <summary>
        /// Gets the audio channel mapping for the specified channel number.
        /// </summary>
        /// <param name="channelNumber">The zero-based index of the audio channel for which to retrieve the mapping. Must be a valid channel number
        /// within the device's supported range.</param>
        /// <returns>A CobranetAudioReceivingChannel value that represents the mapping for the specified channel number.</returns>
        CobranetAudioReceivingChannel this[int channelNumber] { get; set; }
    }
}
