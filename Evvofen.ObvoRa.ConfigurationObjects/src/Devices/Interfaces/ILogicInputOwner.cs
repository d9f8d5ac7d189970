/*
 * Holds a settable list of logic inputs and a read-only sequence of VACSAction values, the same
 * type as each input's OnAction and OffAction.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface ILogicInputOwner : IEvvofenViewModelBase
    {
        IList<ILogicInput> LogicInputs { get; set; }

        IEnumerable<VACSAction> Actions { get; }
    }
}
