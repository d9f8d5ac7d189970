/*
 * Atmosphere device variant that expects the model string AZM8.
 */
namespace Evvofen.Atmosphere.Devices;

public class Azm8 : AtmosphereDevice
{
    protected override string ExpectedModel => "AZM8";
}
