using System;

namespace Evvofen.En54.Common
{
    /// <summary>
    /// Denotes an object that is capable of having its functionality temporarily suspended or resumed.
    /// </summary>
    public interface ISuspendable
    {
        /// <summary>
        /// Suspends functionality executed by the calling object for a specified elapsed time.
        /// </summary>
        /// <param name="duration">The elapsed time to suspend execution.</param>
        void Suspend(TimeSpan duration);

        /// <summary>
        /// Resumes functionality executed by the calling object.
        /// </summary>
        void Resume();

        /// <summary>
        /// Raised whenever functionality executed by the calling object has been suspended.
        /// </summary>
        event EventHandler Suspended;

        /// <summary>
        /// Raised whenever functionality executed by the calling object has been resumed.
        /// </summary>
        event EventHandler Resumed;
    }
}
