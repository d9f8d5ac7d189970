/*
 * Event data pairing a monitor point with a level; the constructor sets both, and both can be
 * changed afterwards.
 */
using System;

namespace Evvofen.ObvoRa.Devices.Configuration
{
    public class MeterUpdatedArgs : EventArgs
    {
        public MonitorPoint Point { get; set; }
        public double Level { get; set; }

        public MeterUpdatedArgs(MonitorPoint point, double level)
        {
            this.Point = point;
            this.Level = level;
        }
    }
}
