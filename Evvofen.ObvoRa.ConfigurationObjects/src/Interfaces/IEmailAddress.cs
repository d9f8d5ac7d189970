/*
 * Declares an e-mail address view model holding a single settable address string.
 */
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IEmailAddress : IEvvofenViewModelBase, IModelParser<Model.EmailAddress>
    {
        string Address { get; set; }
    }
}
