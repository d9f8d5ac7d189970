/*
 * Default button layout, in the same MicSlot form as MicStation524.Buttons.
 */
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Mic524Defaults
    {
        #region Public Properties

        public List<MicSlot> DefaultButtons { get; set; }

        #endregion
    }
}
