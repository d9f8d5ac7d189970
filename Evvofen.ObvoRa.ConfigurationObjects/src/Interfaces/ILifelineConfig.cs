/*
 * Declares a configuration holding a list of remote systems, a selected one, and add and remove
 * commands.
 */
using System.Windows.Input;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface ILifelineConfig : IModelParser<Evvofen.ObvoRa.Model.LifelineConfig>, Evvofen.GUI.Interfaces.IEvvofenViewModelBase
    {
        IRemoteVACSSystem CurrentlySelectedRemoteSystem { get; set; }
        ICommand AddRemoteSystemCommand { get; }
        ICommand RemoveRemoteSystemCommand { get; }
        System.Collections.Generic.IList<IRemoteVACSSystem> RemoteSystems { get; set; }
    }
}
