/*
 * A Flags enum, so values combine bitwise. For example, Transmitting | Multicast is 0x22, and
 * NoFlow (0) means no bit is set.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    [Flags]
    public enum DanteFlowStatus {
        NoFlow = 0x0,
        Error = 0x1,
        Transmitting = 0x2,
        Receiving = 0x4,
        Preexisting = 0x8,
        Unicast = 0x10,
        Multicast = 0x20
    }
}
