/*
 * A GPIO mask and value pair, both unsigned 32-bit.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class GpioValues {
        public uint Mask { get; set; }
        public uint Value { get; set; }
    }
}
