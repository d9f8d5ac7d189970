/*
 * Holds one private VdpDataBlock value, set to its default state when each instance is created.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class AcuContData
{
    private VdpDataBlock dataBlock = new VdpDataBlock();
}
