/*
 * Message shape for device get and set calls over JSON-RPC; every member is optional.
 */
namespace Evvofen.Atmosphere.Devices;

public class ObjectMessage
{
    public string? obj { get; set; }
    public string? param { get; set; }
    public float? val { get; set; }
    public float? pct { get; set; }
    public object? device { get; set; }
    public string? str { get; set; }
}
