/*
 * Event data pairing a mask of enum type T with a 32-bit value word, both fixed at construction.
 */
using System;

namespace Evvofen.ObvoRa.Devices
{
    public class GpioChangedEventArgs<T> : EventArgs where T : Enum
    {
        public GpioChangedEventArgs(T mask, UInt32 values)
        {
            this.Mask = mask;
            this.Values = values;
        }

        public T Mask { get; }
        public UInt32 Values { get; }
    }
}
