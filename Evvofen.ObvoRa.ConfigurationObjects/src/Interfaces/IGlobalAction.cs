/*
 * Declares a global action that owns one VACSAction, with a non-nullable ActionID beside it.
 */
using Evvofen.GUI.Interfaces;
using System.ComponentModel;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IGlobalAction : IActionOwner, IModelParser<Model.GlobalAction>
    {
        int ID { get; set; }

        string Description { get; set; }

        int ActionID { get; set; }

        VACSAction OwnedAction { get; set; }
    }
}
