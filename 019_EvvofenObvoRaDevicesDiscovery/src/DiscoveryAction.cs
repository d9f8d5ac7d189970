namespace Evvofen.ObvoRa.Devices.Discovery
{
    /// <summary>
    /// Rediscovered marks a device seen again after being known before; WentOffline marks its loss.
    /// </summary>
    public enum DiscoveryAction
    {
        Discovered,
        Rediscovered,
        WentOffline
    }
}
