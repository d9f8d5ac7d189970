/*
 * Wraps a TimeSpan as a distinct struct whose type conversions TypeDescriptor routes to
 * ExplicitTimeSpanConverter.
 */
using System;
using System.ComponentModel;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Converters;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    [TypeConverter(typeof(ExplicitTimeSpanConverter))]
    public struct ExplicitTimeSpan
    {
        public TimeSpan Value { get; }
        public ExplicitTimeSpan(TimeSpan value)
        {
            this.Value = value;
        }
    }
}
