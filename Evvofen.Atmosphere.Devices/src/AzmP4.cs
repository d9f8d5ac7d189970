/*
 * Atmosphere device variant that expects the model string AZMP4.
 */
namespace Evvofen.Atmosphere.Devices;

public class AzmP4 : AtmosphereDevice
{
    protected override string ExpectedModel => "AZMP4";
}
