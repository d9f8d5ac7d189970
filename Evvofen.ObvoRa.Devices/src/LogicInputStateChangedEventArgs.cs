using System;

namespace Evvofen.ObvoRa.Devices
{
    public class LogicInputStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The input number on the device that has changed.
        /// </summary>
        public int LogicInputNumber { get; }

        /// <summary>
        /// The state the input has changed to.
        /// </summary>
        public bool NewState { get; }

        public LogicInputStateChangedEventArgs(int logicInputNumber, bool newState)
        {
            LogicInputNumber = logicInputNumber;
            NewState = newState;
        }
    }
}
