/*
 * Represents a Beacon unit with one output channel, reached through a BeaconClient built anew for
 * each call from IP and the optional ports. Network setters do nothing, and most getters return
 * locally held properties. Name changes, playlists, fault records and the full settings push go to
 * the device. LookHearChannel reads this owner's IP and ports, so these must be set before any
 * channel level call.
 */
using System.Net;
using Evvofen.Beacon.Communication;
using Evvofen.Beacon.Communication.Model;
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Devices.Generic;
using Newtonsoft.Json.Linq;

namespace Evvofen.ObvoRa.Devices.Dante.Beacon;

/// <summary>
/// Beacon device with a single audio channel
/// </summary>
public class LookHear : IBeaconDevice
{
    /// <summary>
    /// Creates a <see cref="LookHear"/> using the provided IP
    /// </summary>
    /// <param name="ip"></param>
    public LookHear(IPAddress ip)
    {
        IP = ip;
        // The single channel is number 1, which the indexer relies on.
        Channel = new LookHearChannel(this, 1);
    }

    public ushort? Port { get; set; }
    public ushort? AudioServicePort { get; set; }

    public LookHearChannel Channel { get; }
    public string RtpCodec { get; set; }

    public Task SetIPAsync(IPAddress ip) => Task.CompletedTask;

    public Task SetIPAsync(IPAddress ip, IPAddress subnetMask) => Task.CompletedTask;

    public Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway) => Task.CompletedTask;

    public Task SetSubnetMaskAsync(IPAddress subnetMask) => Task.CompletedTask;

    public Task SetGatewayAsync(IPAddress gateway) => Task.CompletedTask;

    /// <summary>
    /// Returns a fixed text instead of querying the device.
    /// </summary>
    public Task<string> GetMacAsync() => Task.FromResult("Virtual");

    public Task<string> GetLocationAsync() => Task.FromResult(Location);

    public Task<string> GetNameAsync() => Task.FromResult(Name);

    public Task<IPAddress> GetSubnetMaskAsync() => Task.FromResult(SubnetMask);

    public Task<IPAddress> GetGatewayAsync() => Task.FromResult(Gateway);

    public Task SetLocationAsync(string location)
    {
        this.Location = location;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Name is updated only after the device accepts the message, so a failed call leaves the old
    /// name in place.
    /// </summary>
    public async Task SetNameAsync(string name)
    {
        if (IP == null) throw new InvalidOperationException("Must provide IP");
        // A null Port or AudioServicePort falls back to the defaults passed here; the other
        // network methods use the same defaults.
        var client = new BeaconClient(IP, Port ?? 1234, AudioServicePort ?? 7436);
        var message = new ApplySettingsMessage { Name = name };
        await client.ApplySettingsAsync(message).ConfigureAwait(false);
        Name = name;
    }

    /// <summary>
    /// The check succeeds whenever the fault query completes. Its result is ignored, and any
    /// exception from it reaches the caller.
    /// </summary>
    public async Task<bool> VerifyDeviceTypeAsync()
    {
        _ = await GetFaultRecordsAsync().ConfigureAwait(false);
        return true;
    }

    public Task ResetAsync() => Task.CompletedTask;

    /// <summary>
    /// Returns a fixed version and leaves the Version property untouched.
    /// </summary>
    public Task<DeviceVersion> GetVersionAsync() => Task.FromResult(DeviceVersion.Parse("1.0.0"));

    #region IDevice Things

    public IPAddress IP { get; set; }

    public IPAddress SubnetMask { get; set; }

    public IPAddress Gateway { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public string Location { get; set; }

    public string Mac { get; set; }
    public bool IsOnline { get; set; }

    public DateTime LastResponse { get; set; }
    public DateTime LastChange { get; set; }

    public DeviceVersion Version { get; set; }

    public event EventHandler<CameOnlineEventArgs>? CameOnline;

    public event EventHandler<CameOfflineEventArgs>? CameOffline;

    public event EventHandler<RebootRequiredEventArgs>? RebootRequired;

    public event EventHandler<IPChangedEventArgs>? IPAddressChanged;

    #endregion

    #region IHasAudioOutputs Things

    IEnumerable<IBeaconChannel> IHasAudioOutputs<IBeaconChannel>.Channels { get { yield return Channel; } }

    public IBeaconChannel this[int channelNumber]
    {
        get
        {
            // Only the single channel's number, 1, is accepted; any other value throws.
            if (channelNumber != Channel.ChannelNumber) throw new ArgumentOutOfRangeException();
            return Channel;
        }
    }

    #endregion

    #region Beacon Stuff
    
    public async Task<IList<Playlist>?> GetPlaylistsAsync()
    {
        if (IP == null) throw new InvalidOperationException("Must provide IP");
        var client = new BeaconClient(IP, Port ?? 1234, AudioServicePort ?? 7436);
        return await client.GetPlaylistsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Sends two messages in order: first the settings with name, codec and the channel's cached
    /// levels, then a level map. The casts truncate the doubles, so 47.8 reaches the device as 47
    /// while the channel still holds 47.8.
    /// </summary>
    public async Task ApplyAllSettingsAsync()
    {
        if (IP == null) throw new InvalidOperationException("Must provide IP");
        var client = new BeaconClient(IP, Port ?? 1234, AudioServicePort ?? 7436);
        //Apply main Settings
        var message = new ApplySettingsMessage
        {
            BgmLevel = (int?)Channel.BgmLevel,
            EmergencyLevel = (int?)Channel.EmergencyLevel,
            Name = Name,
            PagingLevel = (int?)Channel.ChannelLevel,
            VideoLevel = (int?)Channel.VideoLevel,
            RtpCodec = RtpCodec
        };
        await client.ApplySettingsAsync(message).ConfigureAwait(false);

        // set levels
        var levelMap = new Dictionary<string, uint>
        {
            { "BGM", (uint)Channel.BgmLevel },
            { "Emergency", (uint)Channel.EmergencyLevel },
            { "Paging", (uint)Channel.ChannelLevel },
            { "Mute", 0 }
        };
        // The map carries the BGM, emergency and paging levels from the channel, plus Mute fixed
        // at 0.
        await client.SetLevelsAsync(levelMap);

    }

    /// <summary>
    /// Returns the faults the device currently reports; VerifyDeviceTypeAsync uses this call as its
    /// check.
    /// </summary>
    public async Task<List<FaultRecord>> GetFaultRecordsAsync()
    {
        if (IP == null) throw new InvalidOperationException("Must provide IP");
        var client = new BeaconClient(IP, Port ?? 1234, AudioServicePort ?? 7436);
        var result = await client.GetCurrentFaultsAsync().ConfigureAwait(false);
        return result;
    }

    #endregion
}
