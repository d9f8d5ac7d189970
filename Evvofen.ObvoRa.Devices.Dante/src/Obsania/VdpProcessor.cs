/*
 * Binds DataProcessor to VdpDataBlock as its data type and adds no members of its own.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class VdpProcessor : DataProcessor<VdpDataBlock>
{

}
