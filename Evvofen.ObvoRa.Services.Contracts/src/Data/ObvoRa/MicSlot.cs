/*
 * Binds a slot name to an Action; the namespace's own class takes precedence over System.Action.
 */
using System;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class MicSlot
    {
        #region Public Properties

        public string Slot { get; set; }

        public Action Action { get; set; }

        #endregion
    }
}
