/*
 * Event data for a property value change, carrying the property and its old and new values, all
 * fixed at construction.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    public class PropertyChangedArgs<TDataType> : System.EventArgs where TDataType : I24DataType
    {
        public PropertyChangedArgs(II24Property<TDataType> property, TDataType oldValue, TDataType newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public II24Property<TDataType> Property { get; }

        public TDataType OldValue { get; }

        public TDataType NewValue { get; }
    }
}
