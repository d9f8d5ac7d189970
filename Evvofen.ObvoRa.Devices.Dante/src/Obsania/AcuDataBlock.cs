/*
 * Pairs an IP address with a VdpDataBlock in one mutable value type.
 */
using System.Net;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public struct AcuDataBlock
{
    /// <summary>
    /// Starts as null in a default-constructed struct, because IPAddress is a reference type.
    /// </summary>
    public IPAddress IP;
    public VdpDataBlock dataBlock;
}
