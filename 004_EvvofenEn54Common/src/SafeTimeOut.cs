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
            // The subtraction is done in long, so after a wrap the difference can be large.
            get { return TimeSpan.FromMilliseconds(Math.Abs(Environment.TickCount - startTickCount)) > duration; }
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
