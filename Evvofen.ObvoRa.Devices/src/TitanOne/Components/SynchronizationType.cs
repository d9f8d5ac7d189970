/*
 * Sync direction. Push is 0 and the default, and Pull is 1.
 */
namespace Evvofen.ObvoRa.Devices.TitanOne.Components
{
    public enum SynchronizationType
    {
        Push = 0,
        Pull = 1
    }
}
