using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces {
  /// <summary>Interface for devices configured under the Devices section of the new config tool.</summary>
  public interface IDevice: IHardwareServiceOwner, IRetrySettingsService, INetworkConnection, IVolumeGroupMember {
    /// <summary>Which slot number is this device assigned to.</summary>
    int? SlotNumber { get; set; }
  }
}
