using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    /// <summary>
    /// Contract for a device that owns adjustable levels (<see cref="Level"/>).
    /// </summary>
    public interface ILevelOwner : IEvvofenViewModelBase
    {
    }
}
