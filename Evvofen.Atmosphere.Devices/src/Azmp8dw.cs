/*
 * Atmosphere device variant that expects the model string AZMP8-DW.
 */
namespace Evvofen.Atmosphere.Devices;

public class Azmp8dw : AtmosphereDevice
{
    protected override string ExpectedModel => "AZMP8-DW";
}
