/*
 * Event data holding a current count and a total count, both fixed at construction.
 */
using System;

namespace Evvofen.ObvoRa.Devices
{
    public class FileProgressEventArgs : EventArgs
    {
        public FileProgressEventArgs(Int32 current, Int32 total)
        {
            this.Current = current;
            this.Total = total;
        }

        public Int32 Current { get; }
        public Int32 Total { get; }
    }
}
