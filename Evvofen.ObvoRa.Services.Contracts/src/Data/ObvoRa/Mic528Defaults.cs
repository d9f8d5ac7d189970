/*
 * Default push-to-talk action and action list. Action here is this namespace's class, not
 * System.Action, even with the System import.
 */
using System;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Mic528Defaults
    {
        #region Public Properties

        public Action PTTAction { get; set; }

        public List<Action> Actions { get; set; }

        #endregion
    }
}
