/*
 * The non-generic IDataProcessor lets processors of any T be referenced through one type.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
    public interface IDataProcessor
    {
    }
    public class DataProcessor<T> : IDataProcessor
    {
    }
}
