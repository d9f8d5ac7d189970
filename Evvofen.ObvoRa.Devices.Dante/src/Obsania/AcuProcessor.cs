/*
 * Binds DataProcessor to AcuDataBlock as its data type and adds no members of its own.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class AcuProcessor : DataProcessor<AcuDataBlock>
{

}
