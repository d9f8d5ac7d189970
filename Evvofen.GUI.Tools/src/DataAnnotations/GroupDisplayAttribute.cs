using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Collections;
using System.Windows;
using Evvofen.GUI.Controls;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataForm;

namespace Evvofen.GUI.Tools.DataAnnotations
{
    /// <summary>
    /// Put this attribute on a property to place its field into a group box with the given header
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class GroupDisplayAttribute : Attribute, IDataFormSupportPropertyAttribute
    {
        /// <summary>
        /// Resource type
        /// </summary>
        public Type ResourceType { get; set; }
        /// <summary>
        /// Label's Resource or string
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Moves the DataField of a property into its group box.
        /// </summary>
        /// <param name="form">The DataForm in which this DataField will be placed.</param>
        /// <param name="currentItem">The item being displayed in the form.</param>
        /// <param name="currentItemType">The type of the item being displayed in the form.</param>
        /// <param name="customAttributes">The attributes applied to the data field.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="field">The newly created DataField.</param>
        public void ApplyAttributeToDataField(EVVOFENDataForm form, object currentItem, Type currentItemType, IEnumerable<object> customAttributes, string propertyName, DataField field)
        {
            // Falls back to the raw Name when no ResourceType is set or the resource lookup yields
            // a blank string.
            string groupName = Name;
            if (ResourceType != null)
            {

                var resourceManager = EVVOFENDataForm.GetResourceManager(ResourceType);

                string name = resourceManager.GetString(Name);

                // A missing or blank resource keeps Name as the header, so a typo in the key shows
                // the key text instead of an empty header.
                if (!string.IsNullOrWhiteSpace(name))
                {
                    groupName = name;
                }
            }

            //later when whole things inited
            form.Dispatcher.BeginInvoke(() =>
            {
                // Deferred so the field already sits in its StackPanel when it is moved; run at
                // once, field.Parent may still be unset.
                GroupField(form, field, groupName);

            });
        }

        /// <summary>
        /// Gets required GroupBox to place field or creates new if need
        /// </summary>
        /// <param name="form"></param>
        /// <param name="field"></param>
        /// <param name="groupBoxHeader"></param>
        /// <returns></returns>
        private GroupBox GetGroupBox(EVVOFENDataForm form, DataField field, string groupBoxHeader)
        {
            try
            {
                // Locked on the form's shared locker because every grouped field of the form reads
                // and writes the same FieldGroupBoxes dictionary.
                lock (form.GroupBoxLocker)
                {
                    //if name dictionary contains header name get it
                    if (form.FieldGroupBoxes.ContainsKey(groupBoxHeader))
                    {
                        // A cached box is reused only while it shares the field's parent; after
                        // the form rebuilds its panel, the stale entry is dropped and a new box is
                        // made.
                        var gb = form.FieldGroupBoxes[groupBoxHeader];

                        //if this element has needed parent return box
                        if (gb.Parent == field.Parent)
                            return gb;

                        //otherwise remove from the dictionary
                        form.FieldGroupBoxes.Remove(groupBoxHeader);
                    }

                    //extract StackPanel parent
                    var parent = field.Parent as StackPanel;
                    if (parent == null)
                        throw new InvalidOperationException("DataField visual parent must be StackPanel");

                    //create a stack panel which puts inside of a GroupBox
                    var sp = new StackPanel { Orientation = Orientation.Horizontal }; //Orientation is referenced to a group box contents

                    // Marks the inner panel as a field group so the DataField treats it as one.
                    DataField.SetIsFieldGroup(sp, true);

                    var newBox = new GroupBox { Header = groupBoxHeader, Content = sp };
                    newBox.Margin = new Thickness(0, 4, 0, 4);

                    // The new box is appended at the end of the parent, so a group appears where
                    // its first field was processed, after any fields already laid out.

                    //add to parent
                    parent.Children.Add(newBox);

                    //put in the dictionary
                    form.FieldGroupBoxes[groupBoxHeader] = newBox;

                    return newBox;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and turned into null, so the caller skips the move and
                // leaves the field where it was.
                Messages.SendError("Error: " + ex.Message);
                return null;
            }
        }


        /// <summary>
        /// Puts a field into a group box, with a label
        /// </summary>
        /// <param name="form"></param>
        /// <param name="field"></param>
        /// <param name="groupName"></param>
        private void GroupField(EVVOFENDataForm form, DataField field, string groupName)
        {
            try
            {
                var box = GetGroupBox(form, field, groupName);

                if (box != null)
                {
                    var parent = field.Parent as StackPanel;
                    if (parent == null)
                        throw new InvalidOperationException("DataField visual parent must be StackPanel");

                    // The field may not yet be among its parent's children; retry on a later
                    // dispatcher pass instead of removing something absent. This repeats until the
                    // field shows up.
                    if (!parent.Children.Contains(field))
                    {//запаздывает с переносом  в GroupBox
                        form.Dispatcher.BeginInvoke(() =>
                        {
                            GroupField(form, field, groupName);
                        });

                        return;
                    }

                    //remove from parent
                    parent.Children.Remove(field);

                    //add to groupbox
                    if (box.Content is StackPanel panel)
                    {
                        // The field must be removed from its old parent first, since an element
                        // can have only one visual parent.
                        panel.Children.Add(field);
                    }
                    else
                    {
                        // Only a box made by GetGroupBox is expected here, and its content is
                        // always a StackPanel.
                        throw new InvalidOperationException("GroupBox content must be StackPanel");
                    }
                }
            }
            catch (Exception ex)
            {
                Messages.SendError("Error: " + ex.Message);
            }
        }


    }
}
