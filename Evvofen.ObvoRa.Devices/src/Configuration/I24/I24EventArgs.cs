/*
 * Holds an event's decoded parameters, which stay null until Init runs; the generic event calls
 * Init right after construction.
 */
using Evvofen.Garrinor.I24.Types;
using System;
using System.Collections.ObjectModel;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    public class I24EventArgs : EventArgs
    {
        public Collection<I24DataType> Parameters { get; private set; }

        public virtual void Init(Collection<I24DataType> values)
        {
            Parameters = values;
        }
    }
}
