/*
 * Declares a keyed, settable, untyped configuration value with a change event.
 */
using System;

namespace Evvofen.En54.Common
{
    public interface IConfigurationProperty
    {
        string Key { get; }
        object Value { get; set; }
        event EventHandler OnChange;
    }
}
