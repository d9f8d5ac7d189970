/*
 * Dante chip contract: a subunit with DHCP, DNS, factory reset, naming, soft reset and model name
 * access.
 */
namespace Evvofen.ObvoRa.Devices.Dante;

public interface IDanteModule : ISubunit, IDhcpEnabled, IFactoryResettable, IDevice, IDnsDevice
{
    string DanteName { get; set; }
    Task SetDanteNameAsync(string danteName);

    Task SoftResetAsync();

    string DanteModelName { get; set; }
    Task<string?> GetDanteModelNameAsync();
}
