/*
 * Declares an e-mail list that is slottable by int and belongs to a parent system. It holds
 * addresses with a current selection, a fault notification flag and a summary string.
 */
using System.ComponentModel;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IEmailList : ISlottable<int>, IEvvofenViewModelBase, IModelParser<Model.EmailList>
    {
        IVacs ParentSystem { get; }
        System.Collections.Generic.IList<IEmailAddress> EmailAddresses { get; set; }
        IEmailAddress CurrentlySelectedEmailAddress { get; set; }
        string EmailListString { get; }
        bool NotifyOnFault { get; set; }
        string Description { get; set; }
    }
}
