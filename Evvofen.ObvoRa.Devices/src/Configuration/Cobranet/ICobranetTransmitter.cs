using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    /// <summary>
    /// Defines the contract for a CobraNet transmitter, providing methods to configure and retrieve 
    /// the audio bundle and sub-channel mappings.
    /// </summary>
    /// <remarks>
    /// Use this interface to configure CobraNetTransmit Channels, including
    /// setting the transmitter bundle and sub-channel mapping. All methods are asynchronous, supporting non-blocking
    /// communication with the device.
    /// </remarks>
    public interface ICobranetTransmitter
    {
        /// <summary>
        /// Gets or sets the bundle identifier used to group related operations or resources together.
        /// </summary>
        /// <remarks>Grouping resources or operations using a bundle identifier can simplify management
        /// and improve organization in complex systems. Ensure that the bundle identifier is set consistently across
        /// related components to maintain proper association.</remarks>
        int Bundle { get; set; }

        /// <summary>
        /// Asynchronously sets the bundle identifier for the current operation.
        /// </summary>
        /// <param name="bundle">The identifier of the bundle to be set. Must be a valid bundle number within the allowed range.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetBundleAsync(int bundle);

        /// <summary>
        /// Asynchronously retrieves the current bundle identifier associated with the instance.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains the bundle identifier as an 
        /// integer.</returns>
        Task<int> GetBundleAsync();

        /// <summary>
        /// Gets the available mappings for the audio subchannels of the device.
        /// </summary>
        /// <remarks>Use this property to retrieve information about all subchannel mappings supported by
        /// the device. The returned array can be used to determine the capabilities and routing options for each
        /// subchannel.</remarks>
        CobranetAudioTransmittingChannel[] SubMaps { get; }

        /// <summary>
        /// Asynchronously sets all submaps for the current channel.
        /// </summary>
        /// <param name="subMaps">An array of audio transmitting channels representing the new submaps to assign. Cannot be null.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetAllSubMapsAsync(CobranetAudioTransmittingChannel[] subMaps);

        /// <summary>
        /// Asynchronously retrieves all available submaps for the current audio transmission channel.
        /// </summary>
        /// <remarks>The returned array contains all submaps associated with the current channel, allowing
        /// for enumeration of available submaps.</remarks>
        /// <returns>A task that represents the asynchronous operation. The task result contains an array of
        /// CobranetAudioTransmittingChannel objects representing all submaps for the channel.</returns>
        Task<CobranetAudioTransmittingChannel[]> GetAllSubMapsAsync();

        /// <summary>
        /// Asynchronously sets the sub-map for the specified channel number.
        /// </summary>
        /// <param name="channelNumber">The zero-based index of the channel for which to set the sub-map. Must be a valid channel number within the
        /// supported range.</param>
        /// <param name="subMap">The sub-map configuration to apply to the specified channel.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetSubMapAsync(int channelNumber, CobranetAudioTransmittingChannel subMap);

        /// <summary>
        /// Asynchronously retrieves the sub-map associated with the specified channel number.
        /// </summary>
        /// <param name="channelNumber">The zero-based index of the channel for which to retrieve the sub-map. Must be a valid channel number within
        /// the available range.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the sub-map for the specified
        /// channel.</returns>
        Task<CobranetAudioTransmittingChannel> GetSubMapAsync(int channelNumber);

        /// <summary>
        /// Asynchronously sets the format to be used for a specified sub-channel.
        /// </summary>
        /// <param name="channel">The zero-based index of the sub-channel for which to set the format. Must be a valid sub-channel within the
        /// device's supported channel count.</param>
        /// <param name="subFormat">The format identifier to apply to the specified sub-channel. The value must correspond to a valid format
        /// supported by the device.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetSubChannelFormatAsync(int channel, int subFormat);

        /// <summary>
        /// Asynchronously sets the unicast mode for the device.
        /// </summary>
        /// <param name="unicastMode">The unicast mode to apply. Valid values are 0 (Unicast, Manual Max) or 1 (Multicast).</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetUnicastModeAsync(int unicastMode);

        /// <summary>
        /// Asynchronously sets the maximum allowable value for unicast operations.
        /// </summary>
        /// <param name="maxUnicast">The maximum number of unicast operations to allow. Must be a non-negative integer.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetMaxUnicastAsync(int maxUnicast);

        /// <summary>
        /// Asynchronously sets the number of subscriptions for the current operation.
        /// </summary>
        /// <param name="subCount">The number of subscriptions to set. Must be a non-negative integer.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetSubCountAsync(int subCount);

        /// <summary>
        /// Gets the audio channel mapping for the specified channel number.
        /// </summary>
        /// <param name="channelNumber">The zero-based index of the audio channel for which to retrieve the mapping. Must be a valid channel number
        /// within the device's supported range.</param>
        /// <returns>A CobranetAudioTransmittingChannel value that represents the mapping for the specified channel number.</returns>
        CobranetAudioTransmittingChannel this[int channelNumber] { get; set; }
    }
}
