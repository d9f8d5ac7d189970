namespace Evvofen.ObvoRa.Devices.Discovery
{
    /// <summary>
    /// Update marks a device seen again after being known before; Remove marks its loss.
    /// </summary>
    public enum DiscoveryAction
    {
        Add,
        Update,
        Remove,
        Found = Add
    }
}
