/*
 * Dante device contract that adds persistence enable and acknowledge calls to DHCP support.
 */
namespace Evvofen.ObvoRa.Devices.Dante;

public interface IDanteDevice : IDevice, IDhcpEnabled
{
    void SetPersistEnable(bool isEnabled);
    void SetPersistAcknowledge();
}
