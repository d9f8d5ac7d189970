using System;

namespace Evvofen.En54.Common
{
    /// <summary>
    /// A helper class to timeouts reliably, this handles underlying 32 bit tick overflow issues
    /// </summary>
    public class SafeTimeOut
    {
        private TimeSpan duration;
        private long startTickCount;

        public SafeTimeOut(TimeSpan duration)
        {
            this.duration = duration;
            // The start is taken from TickCount, an int that wraps about every 24.9 days.
            startTickCount = Environment.TickCount;
        }

        public bool HasTimedOut
        {
            // The subtraction is done in 32 bit unsigned arithmetic, so it stays correct across a wrap.
            get { return TimeSpan.FromMilliseconds(unchecked((uint)Environment.TickCount - (uint)startTickCount)) > duration; }
        }

        public TimeSpan Duration
        {
            get { return duration; }
        }

        public void Reset()
        {
            startTickCount = Environment.TickCount;
        }

        public void Reset(TimeSpan newTimeoutDuration)
        {
            duration = newTimeoutDuration;
            Reset();
        }
    }
}
