/*
 * Exposes a settable opaque State object that the event args in this namespace carry.
 */
namespace Evvofen.Dante.Api.Contracts {
    public interface IStateful {
        object State { get; set; }
    }
}
