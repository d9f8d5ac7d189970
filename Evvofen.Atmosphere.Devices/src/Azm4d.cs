/*
 * Atmosphere device variant that expects the model string AZM4-D.
 */
namespace Evvofen.Atmosphere.Devices;

public class Azm4d : AtmosphereDevice
{
    protected override string ExpectedModel => "AZM4-D";
}
