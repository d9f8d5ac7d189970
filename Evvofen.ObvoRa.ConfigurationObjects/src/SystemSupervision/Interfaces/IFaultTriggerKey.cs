/*
 * Declares a read-only fault key tied to one zone, built from optional fault type, number, device
 * and device type, with its matching description.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces
{
    using Devices.Interfaces;
    using Evvofen.ObvoRa.Model;
    using Evvofen.GUI.Interfaces;

    public interface IFaultTriggerKey : IEvvofenViewModelBase, IModelParser<FaultTriggerKey>
    {
        IZone ParentZone { get; }

        int? FaultType { get; }

        int? FaultNumber { get; }

        int? DeviceID { get; }

        int? DeviceTypeID { get; }

        IFaultDescription Description { get; }

        /// <summary>
        /// Declares Clone directly rather than through the ICloneable&lt;T&gt; contract.
        /// </summary>
        IFaultTriggerKey Clone();
    }
}
