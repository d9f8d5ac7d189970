/*
 * Describes one logic input with a settable ID, description, optional supervision flag and latch
 * time in seconds, and read-only on and off actions.
 */
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.Devices;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface ILogicInput : IModelParser<global::Evvofen.ObvoRa.Model.Devices.LogicInput>
    {
        int ID { get; set; }

        ILogicInputOwner Owner { get; }

        string Description { get; set; }

        bool? IsSupervised { get; set; }

        double? LatchSeconds { get; set; }

        VACSAction OnAction { get; }

        VACSAction OffAction { get; }
    }
}
