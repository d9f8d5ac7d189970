/*
 * Replaces a data form field's content with a combo box whose items come from a collection
 * property on the displayed item, sorted and optionally filtered through a CollectionViewSource.
 * ApplyAttributeToDataField builds the view, subscribes to change notifications and picks the
 * combo box kind and its binding. The two handlers later refresh that same view, which is kept on
 * the attribute instance so they can reach it. A nullable, non-required property gets a
 * NullableComboBox bound to SelectedItem; otherwise a standard ComboBox binds to SelectedItem or,
 * with UseValueBinding, to SelectedValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel.DataAnnotations;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataForm;

namespace Evvofen.GUI.Tools.DataAnnotations
{
    /// <summary>
    /// Add this attribute to a value to try and lookup in a collection with a sort
    /// and display member, add ItemsSource and ItemDisplayMemberPath in the page
    /// and the customattribute will automatically wire these up in an attempt to lookup the value
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ItemLookupFieldAttribute : Attribute, IDataFormSupportPropertyAttribute
    {
        /// <summary>
        /// itemsSourceMemberPath names a property on the displayed item's type that holds the
        /// lookup collection. itemDisplayMemberPath, when given, is the member shown for each item
        /// and the fallback sort key.
        /// </summary>
        public ItemLookupFieldAttribute(string itemsSourceMemberPath, string itemDisplayMemberPath = null)
        {
            this.ItemsSourceMemberPath = itemsSourceMemberPath;
            this.ItemDisplayMemberPath = itemDisplayMemberPath;
        }

        /// <summary>
        /// CollectionFilter is the name of a method on the popupwindow viewmodel used to filter the collection
        /// Ex. public void CustomerPart_Filter(object sender, FilterEventArgs e)
        /// </summary>
        public string CollectionFilter { get; set; }
        public string ItemsSourceMemberPath { get; }
        public string ItemDisplayMemberPath { get; }
        public string SortMemberPath { get; set; }

        /// <summary>
        /// Shared between ApplyAttributeToDataField and both change handlers; each call to
        /// ApplyAttributeToDataField replaces it with a new view.
        /// </summary>
        private System.Windows.Data.CollectionViewSource ViewSource { get; set; }
        public bool UseValueBinding { get; set; }

        public void ApplyAttributeToDataField(EVVOFENDataForm form, object currentItem, Type currentItemType, IEnumerable<object> customAttributes, string propertyName, DataField field)
        {
            field.IsReadOnly = false;

            // SingleOrDefault throws if more than one RequiredAttribute is present. Its absence is
            // one condition for choosing the nullable combo box.
            var requiredAttribute = customAttributes.OfType<RequiredAttribute>().SingleOrDefault();

            ViewSource = new System.Windows.Data.CollectionViewSource();
            // Both lookups go by name on the type passed in. The items-source property must exist
            // and hold an IEnumerable for the steps below.
            var sourceInfo = currentItemType.GetProperty(this.ItemsSourceMemberPath);
            var bindingPropInfo = currentItemType.GetProperty(propertyName);

            var itemsource = sourceInfo.GetValue(currentItem, null) as IEnumerable;

            //handles the case where the itemssource collection changes
            var itemNotifyPropertyChanged = (currentItem as INotifyPropertyChanged);
            if (itemNotifyPropertyChanged != null)
            {
                // Removing before adding keeps a single subscription when the form applies the
                // attribute again to the same item.
                itemNotifyPropertyChanged.PropertyChanged -= source_PropertyChanged;
                itemNotifyPropertyChanged.PropertyChanged += source_PropertyChanged;
            }

            ViewSource.SetValue(System.Windows.Data.CollectionViewSource.SourceProperty, itemsource);

            //handles the case where an item in the itemssource is modified
            foreach (var item in itemsource.OfType<INotifyPropertyChanged>())
            {
                item.PropertyChanged -= item_PropertyChanged;
                item.PropertyChanged += item_PropertyChanged;
            }

            if (this.CollectionFilter != null)
            {
                // GetMethod returns null when no public method has that name, and the filter is
                // then skipped. The delegate is bound to currentItem, so the filter runs as an
                // instance method of the displayed item.
                var filterMethod = currentItemType.GetMethod(this.CollectionFilter);
                var filterHandler = filterMethod?.CreateDelegate(typeof(System.Windows.Data.FilterEventHandler), currentItem);

                //FilterMethod is a
                //public void methodName(object sender, FilterEventArgs e)
                if (filterHandler != null)
                {
                    ViewSource.Filter += (System.Windows.Data.FilterEventHandler)filterHandler;
                }
            }

            // SortMemberPath wins over ItemDisplayMemberPath; with neither set, the items keep the
            // source order.
            if (!string.IsNullOrWhiteSpace(this.SortMemberPath))
            {
                ViewSource.SortDescriptions.Add(new System.ComponentModel.SortDescription(this.SortMemberPath, System.ComponentModel.ListSortDirection.Ascending));
            }
            else if (!string.IsNullOrWhiteSpace(this.ItemDisplayMemberPath))
            {
                //fall back to displayname sorting
                ViewSource.SortDescriptions.Add(new System.ComponentModel.SortDescription(this.ItemDisplayMemberPath, System.ComponentModel.ListSortDirection.Ascending));
            }


            // Nullable<T>, class, interface and by-ref types can hold null. Example: int? and
            // string count as nullable, while int and an enum do not.
            var isNullable = Nullable.GetUnderlyingType(bindingPropInfo.PropertyType) != null || bindingPropInfo.PropertyType.IsClass || bindingPropInfo.PropertyType.IsInterface || bindingPropInfo.PropertyType.IsByRef;

            if (requiredAttribute == null && isNullable)
            {
                var combo = new Evvofen.GUI.Controls.NullableComboBox();
                combo.SetBinding(Evvofen.GUI.Controls.NullableComboBox.ItemsSourceProperty, new Binding { Source = ViewSource });
                if (!string.IsNullOrWhiteSpace(this.ItemDisplayMemberPath))
                    combo.DisplayMemberPath = this.ItemDisplayMemberPath;

                // The nullable combo box has no value binding, so UseValueBinding on a nullable,
                // non-required property throws.
                if (this.UseValueBinding)
                    throw new NotSupportedException("Nullable value binding doesn't exist yet");

                var binding = new Binding(propertyName) { Mode = BindingMode.TwoWay, NotifyOnValidationError = true, ValidatesOnNotifyDataErrors = true };
                combo.SetBinding(Evvofen.GUI.Controls.NullableComboBox.SelectedItemProperty, binding);

                // Enum properties get an item template from the GUI resource dictionary, which is
                // loaded anew on each call. If the key is missing, the as-cast leaves the template
                // null.
                if(bindingPropInfo.PropertyType.IsEnum)
                {
                    System.Windows.ResourceDictionary resourceDictionary = new ResourceDictionary();
                    resourceDictionary.Source = new Uri("/Evvofen.GUI;component/GuiResources.xaml", UriKind.Relative);

                    combo.ItemTemplate = resourceDictionary["ComboBoxEnumItemTemplate"] as DataTemplate;
                }

                field.Content = combo;
            }
            else
            {
                // Reached when the property is marked Required or cannot hold null.
                var combo = new System.Windows.Controls.ComboBox();
                combo.SetBinding(System.Windows.Controls.ComboBox.ItemsSourceProperty, new Binding { Source = ViewSource });
                if (!string.IsNullOrWhiteSpace(this.ItemDisplayMemberPath))
                    combo.DisplayMemberPath = this.ItemDisplayMemberPath;

                if (this.UseValueBinding)
                {
                    var bindToValueBinding = new Binding(propertyName) { Mode = BindingMode.TwoWay, NotifyOnValidationError = true, ValidatesOnNotifyDataErrors = true };
                    combo.SetBinding(System.Windows.Controls.ComboBox.SelectedValueProperty, bindToValueBinding);
                }
                else
                {
                    var binding = new Binding(propertyName) { Mode = BindingMode.TwoWay, NotifyOnValidationError = true, ValidatesOnNotifyDataErrors = true };
                    combo.SetBinding(ComboBox.SelectedItemProperty, binding);
                }

                if (bindingPropInfo.PropertyType.IsEnum)
                {
                    System.Windows.ResourceDictionary resourceDictionary = new ResourceDictionary();
                    resourceDictionary.Source = new Uri("/Evvofen.GUI;component/GuiResources.xaml", UriKind.Relative);

                    combo.ItemTemplate = resourceDictionary["ComboBoxEnumItemTemplate"] as DataTemplate;
                }

                field.Content = combo;
            }
        }

        private void source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Refreshes only when the property holding the collection is raised; the view takes
            // the collection the property now holds.
            if (e.PropertyName == this.ItemsSourceMemberPath)
            {
                if (this.ViewSource != null)
                    this.ViewSource.Source = sender.GetType().GetProperty(this.ItemsSourceMemberPath)?.GetValue(sender, null) as IEnumerable;
                this.ViewSource?.View?.Refresh();
            }
        }

        /// <summary>
        /// Refreshing re-runs the filter and the sort, so an item whose sort or filter member
        /// changed moves or drops out of the list.
        /// </summary>
        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //handles the case where a single item changed
            this.ViewSource?.View?.Refresh();
        }
    }
}
