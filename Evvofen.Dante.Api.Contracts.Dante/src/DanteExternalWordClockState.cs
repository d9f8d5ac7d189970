/*
 * Unknown is 0 and is the default. UnknownAndOutOfRange, 5, is a separate member.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public enum DanteExternalWordClockState {
        Unknown = 0,
        None = 1,
        Invalid = 2,
        Valid = 3,
        Missing = 4,
        UnknownAndOutOfRange = 5
    }
}
