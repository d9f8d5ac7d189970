/*
 * Device with a mic number and a list of slot-to-action buttons.
 */
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class MicStation524 : Device
    {
        #region Public Properties

        public int MicNumber { get; set; }

        public List<MicSlot> Buttons { get; set; }

        #endregion
    }
}
