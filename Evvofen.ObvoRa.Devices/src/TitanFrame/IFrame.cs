/*
 * A frame number held as a ushort. It can be read and written as a property or through
 * asynchronous calls.
 */
namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    using System.Threading.Tasks;

    public interface IFrame
    {
        ushort FrameNumber { get; set; }
        Task<ushort> GetFrameNumberAsync();
        Task SetFrameNumberAsync(ushort frameNumber);
    } // IFrame
}
