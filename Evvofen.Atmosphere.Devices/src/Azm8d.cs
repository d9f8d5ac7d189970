/*
 * Atmosphere device variant that expects the model string AZM8-D.
 */
namespace Evvofen.Atmosphere.Devices;

public class Azm8d : AtmosphereDevice
{
    protected override string ExpectedModel => "AZM8-D";
}
