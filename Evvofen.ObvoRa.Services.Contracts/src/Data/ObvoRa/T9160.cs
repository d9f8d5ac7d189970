/*
 * T9116Zop with a list of amplifier cards added.
 */
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class T9160 : T9116Zop
    {
        #region Public Properties

        public List<Amp> Amps { get; set; }

        #endregion
    }
}
