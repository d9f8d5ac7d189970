using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;

namespace Evvofen.ObvoRa.Devices.Dante.Beacon;

/// <summary>
/// Channel of a <see cref="IBeaconDevice"/>: a paging level with separate background music,
/// emergency and video levels (see <see cref="LookHearChannel"/>).
/// </summary>
public interface IBeaconChannel : IBgmListenerChannel, IEmergencyChannel, IAudioVisualOutputChannel
{
}
