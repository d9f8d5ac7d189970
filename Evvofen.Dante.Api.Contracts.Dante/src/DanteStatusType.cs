/*
 * Members take implicit values in declaration order, from DeviceFound 0 to Transmitting 12.
 * Inserting or reordering members changes the numbers of every member after that point.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public enum DanteStatusType {
        DeviceFound,
        DeviceGpioChanged,
        DevicePingChanged,
        DeviceInitialized,
        DeviceNetworkSet,
        DevicePinged,
        DeviceRemoved,
        Receiving,
        NetworkAdapterChanged,
        StoppedReceiving,
        StoppedTransmitting,
        TransmitChannelEnabledSet,
        Transmitting
    }
}
