/*
 * Names one transmit channel. Label is marked Obsolete, so any use of it is reported at build
 * time.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteTransmitChannel {
        public string Name { get; set; }
        [Obsolete("No longer supported")]
        public string Label { get; set; }
    }
}
