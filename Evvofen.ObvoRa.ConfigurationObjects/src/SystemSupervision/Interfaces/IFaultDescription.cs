/*
 * Declares one fault description held by an IFaultDescriptionManager: its description type,
 * optional fault type and number, optional device type or device, and text.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces
{
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
    using Evvofen.ObvoRa.Model;
    using Evvofen.ObvoRa.Types;
    using Evvofen.GUI.Interfaces;

    public interface IFaultDescription : IEvvofenViewModelBase, IModelParser<FaultDescription>
    {
        FaultDescriptionType Type { get; set; }

        IFaultDescriptionManager ParentManager { get; }

        int? FaultType { get; set; }

        int? FaultNumber { get; set; }

        /// <summary>
        /// Nullable, so a description may name no device type.
        /// </summary>
        DeviceTypes? DeviceFaultType { get; set; }

        /// <summary>
        /// The device can be set by ID or as an IDevice, and both have setters.
        /// </summary>
        int? FaultDeviceID { get; set; }

        string DeviceTypeName { get; }

        IDevice FaultDevice { get; set; }

        string FaultDeviceName { get; }

        string Description { get; set; }
    }
}
