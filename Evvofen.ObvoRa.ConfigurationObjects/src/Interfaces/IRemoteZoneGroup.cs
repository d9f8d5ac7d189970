/*
 * Declares a cloneable link from a parent zone group to a remote zone group. The remote system is
 * held as both a nullable ID and an IController, with a read-only name and a nullable remote group
 * ID.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IRemoteZoneGroup : IModelParser<Model.RemoteZoneGroup>, IEvvofenViewModelBase, ICloneable<IRemoteZoneGroup>
    {
        IZoneGroup ParentZoneGroup { get; }
        IController RemoteSystem { get; set; }
        int? RemoteSystemID { get; set; }
        string RemoteSystemName { get; }
        int? RemoteZoneGroupID { get; set; }
        string Description { get; set; }
    }
}
