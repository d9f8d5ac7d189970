/*
 * Pairs one transmitter with a list of receivers. The list has no initializer, so it is null until
 * set.
 */
using System.Collections.Generic;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteRoute {
        public DanteTransmitter Transmitter { get; set; }
        public List<DanteReceiver> Receivers { get; set; }
    }
}
