/*
 * Members take implicit values 0 to 3, so an unset status reads as Offline.
 */
namespace Evvofen.Dante.Api.Contracts.Dante
{
    public enum DantePollingDeviceStatus
    {
        Offline,
        Unknown,
        Online,
        OnlineWrongName,
    }
}
