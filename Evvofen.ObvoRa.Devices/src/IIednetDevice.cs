/*
 * Device that reports which system type it is through SystemTypeID.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

namespace Evvofen.ObvoRa.Devices
{
    public interface IIednetDevice : IDevice
    {
        #region Properties

        SystemTypes SystemTypeID { get; }
        #endregion
    }
}
