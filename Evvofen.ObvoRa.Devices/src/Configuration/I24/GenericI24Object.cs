/*
 * Wraps any object handle on a given device; ID has no setter or initializer, so it stays at the
 * enum's default.
 */
using Evvofen.Garrinor.Messages.Objects;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    public class GenericI24Object : I24Object
    {
        public GenericI24Object(II24Device device, ushort handle) : base(handle) => Device = device;

        public override ClassIDs ID { get; }
    }
}
