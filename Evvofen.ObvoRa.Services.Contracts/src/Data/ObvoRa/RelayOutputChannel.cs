/*
 * Relay output with an activation type kept as a string, a polarity flag and a list of fault
 * triggers.
 */
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class RelayOutputChannel : OutputChannel
    {
        #region Public Properties

        public string ActivationType { get; set; }

        public bool IsReverserPolarity { get; set; }

        public List<Trigger> Triggers { get; set; }

        #endregion
    }
}
