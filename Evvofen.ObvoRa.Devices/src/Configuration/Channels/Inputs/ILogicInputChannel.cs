using Evvofen.ObvoRa.Logging;
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs
{
    /// <summary>
    /// Digital logic input. State holds the known value, GetLogicInputStateAsync queries the
    /// device, and the LogicInputStateChanged event reports changes.
    /// </summary>
    public interface ILogicInputChannel : IInputChannel
    {
        /// <summary>
        /// Occurs when the state of the logic input changes.
        /// </summary>
        /// <remarks>Subscribe to this event to receive notifications whenever the logic input transitions
        /// between states. The event handler provides details about the new state and any relevant metadata.</remarks>
        event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged;
        /// <summary>
        /// Known logic state; the getter does not itself query the device.
        /// </summary>
        bool State { get; set; }

        /// <summary>
        /// Asynchronously retrieves the current state of the logic input state.
        /// </summary>
        /// <remarks>The returned task represents the asynchronous retrieval operation. Await the task to
        /// obtain the current state.</remarks>
        /// <returns>A task that represents the asynchronous operation. The task result contains a value indicating whether the
        /// logic input state is currently  <see langword="true"/>; otherwise, <see langword="false"/>.</returns>
        Task<bool> GetLogicInputStateAsync();
    }
}
