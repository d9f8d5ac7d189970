/*
 * Device identified by an integer node ID that can be read and set asynchronously.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
    public interface INodeDevice : IDevice
    {
        #region Properties

        int NodeID { get; set; }

        #endregion

        #region Accessors

        System.Threading.Tasks.Task SetNodeIDAsync(int nodeID);

        Task<int> GetNodeIDAsync();

        #endregion
    }
}
