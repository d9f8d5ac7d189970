namespace Evvofen.Atmosphere.Devices.Accessories;

/// <summary>
/// Accessory type codes reported by an Atmosphere device, as named by
/// <see cref="AtmosphereAccessory.GetAccessoryTypeString"/>.
/// </summary>
public enum AccessoryType
{
    None = 0,
    FrontPanel = 1,
    Virtual = 2,
    BareAccessory = 3,
    XlrInput = 4,
    RcaInput = 5,
    BluetoothInput = 6,
    AmbientNoiseSensor = 7,
    SingleZoneController = 8,
    MultiZoneController = 9,
    ZonePagingStation = 10,
    TouchController = 11,
    TouchControllerBT = 12
}
