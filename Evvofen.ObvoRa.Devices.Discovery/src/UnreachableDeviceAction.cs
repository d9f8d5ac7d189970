/*
 * Add and Found share one value, so they compare equal.
 */
namespace Evvofen.ObvoRa.Devices.Discovery
{
    public enum UnreachableDeviceAction
    {
        Add,
        Remove,
        Found = Add
    }
}
