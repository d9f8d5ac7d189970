/*
 * Declares a remote system entry with IP and sound-card IP strings, a sortable IP form, a system
 * number and status flags.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IRemoteVACSSystem : IModelParser<Model.RemoteVacsSystem>
    {
        string IP { get; set; }
        string SortableIPAddress { get; }
        string SoundCardIP { get; set; }
        uint SystemNumber { get; set; }
        bool Monitor { get; set; }
        bool IsAlive { get; set; }
        bool vACSActive { get; set; }
    }
}
