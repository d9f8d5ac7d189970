/*
 * Holds the paging, BGM, emergency and video levels of a LookHear's single channel. Each setter
 * sends an ApplySettingsMessage that carries only that one level, through a new BeaconClient built
 * from the owner's IP and ports, and then caches the value. Getters return the cache without
 * contacting the device.
 */
using Evvofen.Beacon.Communication;
using Evvofen.Beacon.Communication.Model;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;

namespace Evvofen.ObvoRa.Devices.Dante.Beacon;

/// <summary>
/// Channel of the <see cref="LookHear"/>
/// </summary>
public class LookHearChannel : IBeaconChannel
{
    /// <summary>
    /// Creates a <see cref="LookHearChannel"/>
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="channelNumber"></param>
    public LookHearChannel(LookHear owner, int channelNumber)
    {
        Owner = owner;
        ChannelNumber = channelNumber;
    }

    public LookHear Owner { get; }
    public int ChannelNumber { get; }

    #region IBgmListenerChannel Things

    /// <summary>
    /// The level is truncated to an int for the device, so 12.9 is sent as 12 while ChannelLevel
    /// keeps 12.9. The cache changes only if the send succeeds.
    /// </summary>
    public async Task SetChannelLevelAsync(double level)
    {
        if (Owner.IP == null) throw new InvalidOperationException("Must provide IP");
        var client = new BeaconClient(Owner.IP, Owner.Port ?? 1234, Owner.AudioServicePort ?? 7436);
        var message = new ApplySettingsMessage();
        message.PagingLevel = (int) level;
        await client.ApplySettingsAsync(message);
        ChannelLevel = level;
    }

    /// <summary>
    /// Returns the last value set or assigned, not a reading from the device.
    /// </summary>
    public Task<double> GetChannelLevelAsync() => Task.FromResult(ChannelLevel);

    /// <summary>
    /// Can also be assigned directly, which changes what the owner's ApplyAllSettingsAsync sends
    /// without contacting the device.
    /// </summary>
    public double ChannelLevel { get; set; }

    #endregion

    #region IBeacon Channel Things
    
    /// <summary>
    /// Follows the same pattern as the paging level, writing only the BgmLevel field.
    /// </summary>
    public async Task SetBgmLevelAsync(double level)
    {
        if (Owner.IP == null) throw new InvalidOperationException("Must provide IP");
        var client = new BeaconClient(Owner.IP, Owner.Port ?? 1234, Owner.AudioServicePort ?? 7436);
        var message = new ApplySettingsMessage();
        message.BgmLevel = (int)level;
        await client.ApplySettingsAsync(message);
        BgmLevel = level;
    }

    public Task<double> GetBgmLevelAsync() => Task.FromResult(BgmLevel);

    public double BgmLevel { get; set; }

    #endregion

    #region IEmergencyChannel Things

    /// <summary>
    /// Writes only EmergencyLevel; the cached value is updated after the send.
    /// </summary>
    public async Task SetEmergencyLevelAsync(double level)
    {
        if (Owner.IP == null) throw new InvalidOperationException("Must provide IP");
        var client = new BeaconClient(Owner.IP, Owner.Port ?? 1234, Owner.AudioServicePort ?? 7436);
        var message = new ApplySettingsMessage();
        message.EmergencyLevel = (int)level;
        await client.ApplySettingsAsync(message);
        EmergencyLevel = level;
    }

    public Task<double> GetEmergencyLevelAsync() => Task.FromResult(EmergencyLevel);

    /// <summary>
    /// Writes only VideoLevel; the owner's ApplyAllSettingsAsync also sends this cached value.
    /// </summary>
    public async Task SetVideoLevelAsync(double level)
    {
        if (Owner.IP == null)
            throw new InvalidOperationException("Must provide IP");

        var client = new BeaconClient(Owner.IP, Owner.Port ?? 1234, Owner.AudioServicePort ?? 7436);
        var message = new ApplySettingsMessage
        {
            VideoLevel = (int)level
        };
        await client.ApplySettingsAsync(message);
        VideoLevel = level;
    }

    public Task<double> GetVideoLevelAsync() => Task.FromResult(VideoLevel);

    public double EmergencyLevel { get; set; }
    public double VideoLevel { get; set; }

    #endregion
}
