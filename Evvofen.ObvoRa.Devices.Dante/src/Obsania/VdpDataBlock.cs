/*
 * Declares the VdpDataBlock struct, which AcuDataBlock, AcuContData, VdpContRev2 and VdpProcessor
 * each use.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public struct VdpDataBlock
{

}
