using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Evvofen.GUI.Tools.DataForm
{
    /// <summary>
    /// A property attribute that adjusts the DataField the form generates for the property.
    /// </summary>
    public interface IDataFormSupportPropertyAttribute
    {
        void ApplyAttributeToDataField(EVVOFENDataForm form, object currentItem, Type currentItemType, IEnumerable<object> customAttributes, string propertyName, DataField field);
    }
}
