/*
 * Declares a view model holding VACSAction items. The actions are exposed as a read-only sequence
 * and changed through AddAction and RemoveAction, beside a parent system and BuildActionSlots.
 */
using System.Collections.Generic;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IActionOwner : IEvvofenViewModelBase
    {
        IVacs ParentSystem { get; }
        void BuildActionSlots();
        IEnumerable<VACSAction> Actions { get; }
        void AddAction(VACSAction action);
        void RemoveAction(VACSAction action);
    }
}
