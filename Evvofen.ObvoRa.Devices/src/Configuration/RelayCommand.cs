namespace Evvofen.ObvoRa.Devices.Configuration
{
    using System;

    /// <summary>
    /// The commands that can be passed to set the state of the relay.
    /// </summary>
    public enum RelayCommand
    {
        /// <summary>
        /// Turn relay off.
        /// </summary>
        TurnOff,

        /// <summary>
        /// Turn relay on.
        /// </summary>
        TurnOn,

        /// <summary>
        /// Single shot to turn the relay on and off after a delay. 
        /// </summary>
        PulseOnce,

        /// <summary>
        /// Turn the relay on and off after a delay, in a loop.
        /// </summary>
        PulseContinuously,

        /// <summary>
        /// Toggles between the on and off state.
        /// </summary>
        Toggle
    }
}
