/*
 * Extends the DataForm control so that the fields generated for each property of the current item
 * are shaped by custom attributes on that property. OnCurrentItemChanged resets the
 * advanced-property flags and binds CurrentlyEditing two-way to the item's IsEditing. That flag
 * then drives the parent tab locking and the enabled state of the Commit and Cancel buttons.
 * OnAutoGeneratingField runs once per property: it picks the editor, label and visibility, records
 * the field in DataFields, and schedules one deferred pass that gives all labels the same width.
 * Validation goes through DataAnnotations, and the results are written into the view model's own
 * error store, which the commit handler checks before ending the edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Collections;
using System.Resources;
using System.Windows.Markup;
using System.Collections.Specialized;
using System.Reflection;
using System.Threading.Tasks;
using Evvofen.GUI.Controls;
using Evvofen.GUI.Converters;
using Evvofen.GUI.Tools.Converters;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.GUI.Tools.MultiBinding;
using GalaSoft.MvvmLight.Command;
using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;

namespace Evvofen.GUI.Tools.DataForm
{
    public class EVVOFENDataForm : System.Windows.Controls.DataForm
    {
        /// <summary>
        /// Brush for field labels and for the TextBlock shown for read-only strings; it is not
        /// applied to fields that carry GroupDisplayAttribute.
        /// </summary>
        public static readonly DependencyProperty LabelForegroundProperty =
            DependencyProperty.Register("LabelForeground", typeof(Brush), typeof(EVVOFENDataForm),
                new PropertyMetadata(null));

        /// <summary>
        /// Brush given to generated editor content when that content is a Control, again skipped
        /// for GroupDisplayAttribute fields.
        /// </summary>
        public static readonly DependencyProperty ControlForegroundProperty =
            DependencyProperty.Register("ControlForeground", typeof(Brush), typeof(EVVOFENDataForm),
                new PropertyMetadata(null));

        /// <summary>
        /// Bound two-way to the item's IsEditing in OnCurrentItemChanged; its callback locks or
        /// unlocks parent tabs, and the Commit and Cancel buttons bind IsEnabled to it.
        /// </summary>
        public static readonly DependencyProperty CurrentlyEditingProperty =
            DependencyProperty.Register("CurrentlyEditing", typeof(bool), typeof(EVVOFENDataForm),
                new PropertyMetadata(false, CurrentlyEditingChanged));

        /// <summary>
        /// Defaults to true; when false, CurrentlyEditingChanged leaves every parent TabControl as
        /// it is.
        /// </summary>
        public static readonly DependencyProperty DisableParentTabControlsOnEditProperty =
            DependencyProperty.Register("DisableParentTabControlsOnEdit", typeof(bool), typeof(EVVOFENDataForm),
                new PropertyMetadata(true));

        /// <summary>
        /// Recomputed on every item change: true only when some public property of the item carries
        /// AdvancedPropertyAttribute.
        /// </summary>
        public static readonly DependencyProperty HasAdvancedPropertiesProperty =
            DependencyProperty.Register("HasAdvancedProperties", typeof(bool), typeof(EVVOFENDataForm),
                new PropertyMetadata(false));

        /// <summary>
        /// Reset to false on each item change and flipped by ShowAdvancedCommand; fields marked
        /// advanced bind their Visibility to it.
        /// </summary>
        public static readonly DependencyProperty ShowAdvancedPropertiesProperty =
            DependencyProperty.Register("ShowAdvancedProperties", typeof(bool), typeof(EVVOFENDataForm),
                new PropertyMetadata(false, ShowAdvancedChanged));

        /// <summary>
        /// Kept in step with ShowAdvancedProperties by ShowAdvancedChanged, so the button caption
        /// always names the opposite action.
        /// </summary>
        public static readonly DependencyProperty AdvancedButtonTextProperty =
            DependencyProperty.Register("AdvancedButtonText", typeof(string), typeof(EVVOFENDataForm),
                new PropertyMetadata(GuiStrings.ShowAdvancedProperties));

        /// <summary>
        /// One converter instance shared by every form for the bool-to-Visibility bindings built
        /// during field generation.
        /// </summary>
        private static readonly BooleanToVisibilityConverter BoolToVisibilityConverter =
                    new BooleanToVisibilityConverter();

        /// <summary>
        /// Guards ResourceManagers, because that static cache is shared by all form instances.
        /// </summary>
        private static readonly object ResourceManagerLocker = new object();

        /// <summary>
        /// Caches one ResourceManager per resource type; filled lazily by GetResourceManager.
        /// </summary>
        private static readonly Dictionary<Type, ResourceManager> ResourceManagers =
            new Dictionary<Type, ResourceManager>();

        /// <summary>
        /// Maps property name to its generated DataField; a field generated again replaces the
        /// earlier entry. StartUpdateTask walks these fields to align their labels.
        /// </summary>
        public Dictionary<string, DataField> DataFields { get; } = new Dictionary<string, DataField>();

        /// <summary>
        /// Created on first access to ShowAdvancedCommand and reused afterwards.
        /// </summary>
        private RelayCommand showAdvancedCommand;
        public RelayCommand ShowAdvancedCommand
        {
            get
            {
                return showAdvancedCommand ?? (showAdvancedCommand = new RelayCommand(() =>
                {
                    ShowAdvancedProperties = !ShowAdvancedProperties;
                }));
            }
        }

        /// <summary>
        /// Turns on field auto-generation, AutoEdit and AutoCommit, and OverrideValidation so that
        /// OnValidatingItem substitutes its own DataAnnotations pass; only the Commit and Cancel
        /// command buttons are shown.
        /// </summary>
        public EVVOFENDataForm()
        {
            this.PropertyTemplates = new Dictionary<string, DataTemplate>();
            this.LabelForeground = Brushes.PrimaryWhiteBrush;
            this.ControlForeground = Brushes.PrimaryBlackBrush;
            this.AutoGenerateFields = true;
            this.AutoEdit = true;
            this.AutoCommit = true;
            this.OverrideValidation = true;
            this.CommandButtonsVisibility = DataFormCommandButtonsVisibility.Commit |
                                           DataFormCommandButtonsVisibility.Cancel;
        }

        /// <summary>
        /// Parses the editor template that PropertyTypeTemplates registers for IpLocation: a host
        /// text box and a fixed-width port text box separated by a colon, both bound two-way.
        /// TargetNullValue shows a null port as blank. It runs once, when the static dictionary is
        /// initialised.
        /// </summary>
        private static DataTemplate CreateIpLocationTypeTemplate()
        {
            return XamlReader.Parse(@"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
                                                   xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                                                   x:Key=""IpLocationTypeTemplate"">
                                        <Grid>
                                            <Grid.ColumnDefinitions>
                                                <ColumnDefinition Width=""*"" />
                                                <ColumnDefinition Width=""Auto"" />
                                                <ColumnDefinition Width=""45"" />
                                            </Grid.ColumnDefinitions>
                                            <TextBox Grid.Column=""0"" Text=""{Binding Path=HostName, Mode=TwoWay}"" />
                                            <TextBlock Grid.Column=""1"" VerticalAlignment=""Center"" Text="":"" />
                                            <TextBox Grid.Column=""2"" Text=""{Binding Path=Port, Mode=TwoWay, TargetNullValue=''}"" />
                                        </Grid>
                                    </DataTemplate>") as DataTemplate;
        }

        /// <summary>
        /// Non-null while a label-alignment pass is queued, so a burst of OnAutoGeneratingField
        /// calls schedules only one pass.
        /// </summary>
        private Task UpdateTask { get; set; }

        /// <summary>
        /// Waits 100 ms on a pool thread so the burst of field generation can finish, then clears
        /// UpdateTask so that later generation can queue a new pass. On the UI thread it finds the
        /// widest first Label across all fields and sets every first Label to that width. Example:
        /// label widths 80, 120 and 95 all become 120.
        /// </summary>
        private Task StartUpdateTask()
        {
            return System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(100);
                UpdateTask = null;
                Dispatcher.BeginInvoke(() =>
                {
                    double maxWidth = 0;
                    // ToList works on a copy of the fields, so fields added during this pass do
                    // not change the loop.
                    foreach (var a in DataFields.Values.ToList())
                    {
                        foreach (var element in a.GetVisualDescendants().ToList())
                        {
                            if (element is Label)
                            {
                                if (((Label) element).ActualWidth > maxWidth)
                                {
                                    maxWidth = ((Label) element).ActualWidth;
                                }
                                // Only the first Label found inside each field is measured; labels
                                // nested deeper in the field's content are ignored.
                                break;
                            }
                        }
                    }
                    // If no label has been laid out yet, every ActualWidth is 0, and the pass
                    // changes nothing rather than collapsing the labels.
                    if (maxWidth > 0)
                    {
                        foreach (var a in DataFields.Values.ToList())
                        {
                            foreach (var element in a.GetVisualDescendants().ToList())
                            {
                                if (element is Label)
                                {
                                    if (((Label)element).Width != maxWidth)
                                    {
                                        ((Label)element).Width = maxWidth;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                });

            });
        }

        public string AdvancedButtonText
        {
            get { return (string)GetValue(AdvancedButtonTextProperty); }
            set { SetValue(AdvancedButtonTextProperty, value); }
        }

        public bool ShowAdvancedProperties
        {
            get { return (bool)GetValue(ShowAdvancedPropertiesProperty); }
            set { SetValue(ShowAdvancedPropertiesProperty, value); }
        }

        public bool HasAdvancedProperties
        {
            get { return (bool)GetValue(HasAdvancedPropertiesProperty); }
            set { SetValue(HasAdvancedPropertiesProperty, value); }
        }

        public bool DisableParentTabControlsOnEdit
        {
            get { return (bool)GetValue(DisableParentTabControlsOnEditProperty); }
            set { SetValue(DisableParentTabControlsOnEditProperty, value); }
        }

        public bool CurrentlyEditing
        {
            get { return (bool)GetValue(CurrentlyEditingProperty); }
            set { SetValue(CurrentlyEditingProperty, value); }
        }

        public Brush LabelForeground
        {
            get { return (Brush)GetValue(LabelForegroundProperty); }
            set { SetValue(LabelForegroundProperty, value); }
        }

        public Brush ControlForeground
        {
            get { return (Brush)GetValue(ControlForegroundProperty); }
            set { SetValue(ControlForegroundProperty, value); }
        }

        /// <summary>
        /// Set to true by the Commit and Cancel handlers and cleared about 100 ms later on a pool
        /// thread; while it is true, OnGotFocus does not call BeginEdit, so focus returning after a
        /// button press does not reopen the edit.
        /// </summary>
        private bool ChangingItem { get; set; }

        /// <summary>
        /// Switches the advanced button caption between the hide and show strings whenever
        /// ShowAdvancedProperties changes.
        /// </summary>
        private static void ShowAdvancedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var frm = d as EVVOFENDataForm;
            if (frm != null)
            {
                frm.AdvancedButtonText = frm.ShowAdvancedProperties ? GuiStrings.HideAdvancedProperties : GuiStrings.ShowAdvancedProperties;
            }
        }

        /// <summary>
        /// Any edit ending that the base raises with the Cancel action is itself cancelled;
        /// cancelling is done instead by cancelButton_Clicked, which calls CancelEdit on the item.
        /// </summary>
        protected override void OnItemEditEnding(DataFormEditEndingEventArgs e)
        {
            base.OnItemEditEnding(e);
            if (e.EditAction == DataFormEditAction.Cancel)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reads the new value through CurrentlyEditing. While it is true, selection is disabled on
        /// every TabControl returned by GetParentTabs so the user cannot switch away mid-edit; when
        /// it turns false, selection is enabled again.
        /// </summary>
        private static void CurrentlyEditingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var frm = d as EVVOFENDataForm;
            if (frm != null && frm.DisableParentTabControlsOnEdit)
            {
                var parentTabs = frm.GetParentTabs().ToList();
                foreach (var tabControl in parentTabs)
                {
                    if (frm.CurrentlyEditing)
                    {
                        tabControl.DisableSelection();
                    }
                    else
                    {
                        tabControl.EnableSelection();
                    }
                }
            }
        }

        protected override void OnCurrentItemChanged(EventArgs e)
        {
            try
            {
                base.OnCurrentItemChanged(e);

                // Reflects over all public properties of the new item; a null item gives false.
                HasAdvancedProperties = CurrentItem != null && CurrentItem.GetType().GetProperties().Any(
                            p => p.GetCustomAttributes(true).OfType<AdvancedPropertyAttribute>().Any());
                ShowAdvancedProperties = false;
                // The group boxes built for the previous item are discarded under GroupBoxLocker,
                // the lock that guards FieldGroupBoxes.
                lock (GroupBoxLocker)
                {
                    FieldGroupBoxes.Clear();
                }
                // Only EvvofenViewModelBase items get their stale errors cleared and the IsEditing
                // binding; other item types leave any earlier CurrentlyEditing binding in place.
                var item = CurrentItem as EvvofenViewModelBase;
                if (item != null)
                {
                    item.ClearErrors();
                    var b = new Binding("IsEditing") { Mode = BindingMode.TwoWay, Source = item, NotifyOnValidationError = true, ValidatesOnNotifyDataErrors = true };
                    this.SetBinding(CurrentlyEditingProperty, b);

                }
                
            }
            catch (Exception ex)
            {
                // Failures while switching items are reported through Messages instead of
                // propagating out of the DataForm.
                Messages.SendError("Error loading item: " + ex.Message);
            }
        }

        private Button GetCommitButton()
        {
            // SingleOrDefault throws if the template ever holds two buttons named EVVOFENCommitButton.
            return this.GetVisualDescendants().ToList().OfType<Button>().SingleOrDefault(
                    b => b.Name == "EVVOFENCommitButton");
        }

        private Button GetCancelButton()
        {
            // Same lookup as GetCommitButton, by the cancel button's name.
            return this.GetVisualDescendants().ToList().OfType<Button>().SingleOrDefault(
                    b => b.Name == "EVVOFENCancelButton");
        }

        /// <summary>
        /// Runs after the template content loads. Each handler is removed before being added, so
        /// repeated loads never attach it twice. Both buttons are enabled only while
        /// CurrentlyEditing is true.
        /// </summary>
        protected override void OnContentLoaded(DataFormContentLoadEventArgs e)
        {
            base.OnContentLoaded(e);
            var summ = this.GetVisualDescendants().ToList().OfType<ValidationSummary>().FirstOrDefault();
            if (summ != null)
            {
                // The summary lists both item-level errors and property errors.
                summ.Filter = ValidationSummaryFilters.ObjectErrors | ValidationSummaryFilters.PropertyErrors;
                summ.Errors.CollectionChanged -= Errors_CollectionChanged;
                summ.Errors.CollectionChanged += Errors_CollectionChanged;
            }

            var commitButton = this.GetCommitButton();
            if (commitButton != null)
            {
                commitButton.Click -= commitButton_Clicked;
                commitButton.Click += commitButton_Clicked;
                var b = new Binding("CurrentlyEditing") { Mode = BindingMode.OneWay, Source = this };
                commitButton.SetBinding(Control.IsEnabledProperty, b);
            }
            var cancelButton = this.GetCancelButton();
            if (cancelButton != null)
            {
                cancelButton.Click -= cancelButton_Clicked;
                cancelButton.Click += cancelButton_Clicked;
                var b = new Binding("CurrentlyEditing") { Mode = BindingMode.OneWay, Source = this };
                cancelButton.SetBinding(Control.IsEnabledProperty, b);
            }
        }

        /// <summary>
        /// Combines two searches: TabControls among the visual ancestors of Parent, and, walking
        /// the logical Parent chain, the TabControl that holds each TabItem found. The same
        /// TabControl can therefore appear twice in the list.
        /// </summary>
        private IEnumerable<TabControl> GetParentTabs()
        {
            var l = Parent.GetVisualAncestors().OfType<TabControl>().ToList();
            var parent = Parent as FrameworkElement;
            while (parent != null)
            {
                if (parent is TabItem)
                {
                    l.Add((parent as TabItem).Parent as TabControl);
                }
                parent = parent.Parent as FrameworkElement;
            }
            return l;
        }

        /// <summary>
        /// Reverts the item through IEditableObject.CancelEdit and clears its errors, then raises
        /// the edit-ended event with the Cancel action directly; ChangingItem stays true for about
        /// 100 ms.
        /// </summary>
        private void cancelButton_Clicked(object sender, RoutedEventArgs e)
        {
            ChangingItem = true;
            var item = CurrentItem as IEditableObject;
            if (item != null)
            {
                item.CancelEdit();

                (item as EvvofenViewModelBase)?.ClearErrors();
            }


            this.OnItemEditEnded(new DataFormEditEndedEventArgs(DataFormEditAction.Cancel));
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(100);
                ChangingItem = false;
            });
        }

        /// <summary>
        /// Ends the edit only when both ValidateItem passes and the item reports no errors.
        /// Otherwise the item stays in edit mode and the errors stay visible. Items that are not
        /// EvvofenViewModelBase are left untouched.
        /// </summary>
        private void commitButton_Clicked(object sender, RoutedEventArgs e)
        {
            ChangingItem = true;
            var item = CurrentItem as EvvofenViewModelBase;
            if (item != null)
            {
                if (ValidateItem())
                {
                    if (!item.HasErrors)
                    {
                        item.EndEdit();

                        this.OnItemEditEnded(new DataFormEditEndedEventArgs(DataFormEditAction.Commit));
                    }
                }
            }
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(100);
                ChangingItem = false;
            });
        }

        /// <summary>
        /// Rewrites summary headers for errors raised on helper properties. Example: an error on
        /// property X, where X has RelatedPropertyAttribute("Y") and Y has a DisplayAttribute name
        /// "Host", shows the header "Host". With no DisplayAttribute on Y, the header is the name
        /// "Y". Headers that do not name a property stay unchanged.
        /// </summary>
        private void Errors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e?.NewItems != null)
            {
                foreach (ValidationSummaryItem error in e.NewItems.OfType<ValidationSummaryItem>().Where
                    (i => !string.IsNullOrWhiteSpace(i.MessageHeader)))
                {
                    var type = this.CurrentItem?.GetType();
                    var prop = type?.GetProperty(error.MessageHeader);
                    var nestedAttribute = prop?.GetCustomAttributes(true).OfType<RelatedPropertyAttribute>().SingleOrDefault();
                    if (nestedAttribute != null)
                    {
                        var displayProp = type.GetProperty(nestedAttribute.PropertyName);
                        if (displayProp != null)
                        {
                            var disp = displayProp.GetCustomAttributes(true).OfType<DisplayAttribute>().SingleOrDefault();
                            error.MessageHeader = disp != null ? disp.GetName() : nestedAttribute.PropertyName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Templates looked up per property under the key "Property" plus the property name, for
        /// example "PropertyPort".
        /// </summary>
        public Dictionary<string, DataTemplate> PropertyTemplates { get; set; }
        /// <summary>
        /// Static, so every form shares it; keyed by the exact property type, with IpLocation
        /// registered up front.
        /// </summary>
        public static Dictionary<Type, DataTemplate> PropertyTypeTemplates { get; set; } = new Dictionary<Type, DataTemplate>
        {
            {typeof(IpLocation),CreateIpLocationTypeTemplate()}
        };

        /// <summary>
        /// When true, OnValidatingItem replaces validation with its own DataAnnotations pass for
        /// EvvofenViewModelBase items.
        /// </summary>
        public bool OverrideValidation { get; set; }

        protected override void OnValidatingItem(CancelEventArgs e)
        {
            base.OnValidatingItem(e);
            if (OverrideValidation)
            {
                var item = this.CurrentItem as EvvofenViewModelBase;
                if (item == null)
                    return;
                Type objType = item.GetType();

                // The attribute query passes objType as the filter type; if it yields any
                // ValidationAttribute on any property, the override stops here and adds no errors.
                if (objType.GetProperties().Any(p => p.GetCustomAttributes(objType, true).Any(a => a is ValidationAttribute)))
                    return;

                // Validates every property (validateAllProperties is true), then rebuilds the
                // item's error store from scratch from the results.
                var vc  = new ValidationContext(this.CurrentItem, null, null);
                var results = new List<ValidationResult>();
                Validator.TryValidateObject(this.CurrentItem, vc, results, true);
                item.ClearErrors();
                foreach (var result in results)
                {
                    if (result == ValidationResult.Success)
                        continue;
                    if (result.MemberNames.Any())
                    {
                        foreach (var member in result.MemberNames)
                        {
                            var property = objType.GetProperty(member);
                            if (property != null)
                            {
                                var vca =
                                    property.GetCustomAttributes(true)
                                        .OfType<VisibilityControlledAttribute>()
                                        .SingleOrDefault();
                                // A member guarded by VisibilityControlledAttribute gets its error
                                // only while its controlling bool property is true. Example: a
                                // hidden field whose controller is false cannot block a commit.
                                if (vca?.MemberName != null)
                                {
                                    var vcProp = objType.GetProperty(vca.MemberName);
                                    if (vcProp != null && (bool)vcProp.GetValue(item, null))
                                    {
                                        item.AddError(member, result.ErrorMessage);
                                    }
                                }
                                else
                                {
                                    item.AddError(member, result.ErrorMessage);
                                }
                            }
                        }

                    }
                    else
                    {
                        // Results that name no member are stored as item-level errors under the
                        // empty key.
                        item.AddError(string.Empty, result.ErrorMessage);
                    }
                }
                // Cancel is set whether or not any errors were added.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Gives the reset value: zero-initialised value types (0, false, a default struct), and
        /// null for reference types; Activator returns null for Nullable types as well.
        /// </summary>
        static object GetDefault(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }

        /// <summary>
        /// Exposed as internal so that code outside this class can share the group boxes; cleared
        /// on every item change.
        /// </summary>
        internal readonly Dictionary<string, GroupBox> FieldGroupBoxes = new Dictionary<string, GroupBox>();

        /// <summary>
        /// Lock guarding FieldGroupBoxes, the same lock OnCurrentItemChanged takes when clearing
        /// it.
        /// </summary>
        internal readonly object GroupBoxLocker = new object();

        /// <summary>
        /// Builds one field per property in a fixed order, and later steps overwrite earlier ones:
        /// type-based editor, lookup attribute, property template, type template, password box. The
        /// Reset wrapper then wraps whatever content is final, followed by size, label, visibility,
        /// grouping and the standalone move. Exceptions are reported, not thrown.
        /// </summary>
        protected override void OnAutoGeneratingField(DataFormAutoGeneratingFieldEventArgs e)
        {
            PropertyInfo propInfo;
            Type propertyType;

            base.OnAutoGeneratingField(e);


            try
            {
                // The design-mode flag is never shown as a field.
                if (e.PropertyName == "IsInDesignMode")
                {
                    e.Cancel = true;
                    return;
                }

                Binding visibilityBinding = null;

                // Reflection on CurrentItem; a property the item type lacks leaves propInfo and
                // attributes null.
                propInfo = CurrentItem.GetType().GetProperty(e.PropertyName);
                var attributes = propInfo?.GetCustomAttributes(true);
                if (attributes?.OfType<HiddenAttribute>().SingleOrDefault() != null)
                {
                    e.Cancel = true;
                    return;
                }

                // Queues the label-alignment pass on the first field of a burst only.
                if (UpdateTask == null)
                {
                    UpdateTask = StartUpdateTask();
                }

                // Fields with GroupDisplayAttribute are marked standalone and skip the foreground
                // brushes below.
                var standalone = false;
                var groupDisplay = attributes?.OfType<GroupDisplayAttribute>().SingleOrDefault();
                if (groupDisplay != null)
                {
                    standalone = true;
                }
                var objType = CurrentItem.GetType();
                propertyType = propInfo?.PropertyType;

                var nullableType = Nullable.GetUnderlyingType(propertyType);
                // Among nullable types only enums get a replacement editor, a NullableComboBox;
                // other nullable types keep the editor the base generated.
                if (nullableType != null)
                {
                    if (nullableType.IsEnum)
                    {
                        var comboBox = new NullableComboBox { ItemsSource = Enum.GetValues(nullableType) };
                        var binding = new Binding(e.PropertyName) { Mode = BindingMode.TwoWay, NotifyOnValidationError = true, ValidatesOnNotifyDataErrors = true };
                        comboBox.SetBinding(NullableComboBox.SelectedItemProperty, binding);
                        comboBox.SetEnum(true);
                        e.Field.Content = comboBox;
                    }
                }
                else if (propertyType.IsEnum)
                {
                    // Enum values are shown with ComboBoxEnumItemTemplate from the shared GUI
                    // resource dictionary, which is loaded again for each enum field.
                    var rd = new ResourceDictionary { Source = new Uri("/Evvofen.GUI;component/GuiResources.xaml", UriKind.RelativeOrAbsolute) };
                    var comboBox = new ComboBox { ItemsSource = Enum.GetValues(propertyType), ItemTemplate = rd["ComboBoxEnumItemTemplate"] as DataTemplate };
                    var binding = new Binding(e.PropertyName) { Mode = BindingMode.TwoWay, NotifyOnValidationError = true, ValidatesOnNotifyDataErrors = true };
                    comboBox.SetBinding(Selector.SelectedItemProperty, binding);
                    e.Field.Content = comboBox;
                }
                // A string property without a setter is shown as a one-way TextBlock in the label
                // colour instead of an editor.
                if (propInfo != null && propertyType == typeof(string) && !propInfo.CanWrite)
                {
                    var textBlock = new TextBlock { Foreground = LabelForeground };
                    var binding = new Binding(e.PropertyName) { Mode = BindingMode.OneWay, NotifyOnValidationError = true, ValidatesOnNotifyDataErrors = true };
                    textBlock.SetBinding(TextBlock.TextProperty, binding);
                    e.Field.Content = textBlock;
                }
                var itemLookupField = attributes?.OfType<ItemLookupFieldAttribute>().SingleOrDefault();
                if (itemLookupField != null)
                {
                    itemLookupField.ApplyAttributeToDataField(this, CurrentItem, objType, attributes, e.PropertyName, e.Field);
                }

                //Apply PropertyTemplate to field
                if (PropertyTemplates != null && PropertyTemplates.ContainsKey("Property" + e.PropertyName))
                {
                    var template = PropertyTemplates["Property" + e.PropertyName];
                    if (template != null)
                    {
                        e.Field.IsReadOnly = false;
                        var cc = new ContentControl { ContentTemplate = template };
                        cc.IsEnabled = true;
                        cc.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                        cc.VerticalContentAlignment = VerticalAlignment.Stretch;
                        cc.SetBinding(FrameworkElement.DataContextProperty,
                                                       new Binding {BindsDirectlyToSource = true});
                        cc.SetBinding(ContentControl.ContentProperty, new Binding
                            { BindsDirectlyToSource = true});
                        e.Field.Content = cc;
                    }
                }
                //Apply PropertyTypeTemplate to field
                if (PropertyTypeTemplates != null && PropertyTypeTemplates.ContainsKey(e.PropertyType))
                {
                    var template = PropertyTypeTemplates[e.PropertyType];
                    if (template != null)
                    {
                        e.Field.IsReadOnly = false;
                        var cc = new ContentControl { ContentTemplate = template };
                        cc.IsEnabled = true;
                        cc.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                        cc.VerticalContentAlignment = VerticalAlignment.Stretch;
                        cc.SetBinding(FrameworkElement.DataContextProperty,
                            new Binding(e.PropertyName)
                            {
                                ValidatesOnNotifyDataErrors = true, ValidatesOnExceptions = true,
                                ValidatesOnDataErrors = true, NotifyOnValidationError = true
                            });
                        cc.SetBinding(ContentControl.ContentProperty, new Binding
                            { BindsDirectlyToSource = true, ValidatesOnNotifyDataErrors = true, ValidatesOnExceptions = true,
                                  ValidatesOnDataErrors = true, NotifyOnValidationError = true });
                        e.Field.Content = cc;
                    }
                }

                var dataType = attributes?.OfType<DataTypeAttribute>().SingleOrDefault();
                // Password fields get a PasswordBox bound through the PasswordBoxBinding attached
                // property.
                if (dataType?.DataType == DataType.Password)
                {
                    var pwdBox = new PasswordBox();
                    var binding = new Binding(e.PropertyName) { Mode = BindingMode.TwoWay, NotifyOnValidationError = true, ValidatesOnNotifyDataErrors = true };
                    pwdBox.SetBinding(PasswordBoxBinding.PasswordProperty, binding);
                    e.Field.Content = pwdBox;
                }

                // Wraps the final editor in a grid with a Reset button. A click writes GetDefault
                // of the property type into whatever item is current at the time of the click.
                if (attributes?.OfType<ResettableAttribute>().SingleOrDefault() != null)
                {
                    var oldContent = e.Field.Content;
                    var grid = new Grid();
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
                    e.Field.Content = grid;
                    grid.Children.Add(oldContent);
                    Grid.SetColumn(oldContent, 0);
                    var resetBtn = new Button { Content = "Reset" };
                    resetBtn.Click += (sender, args) =>
                    {
                        propInfo.SetValue(this.CurrentItem, GetDefault(propertyType), null);
                    };
                    grid.Children.Add(resetBtn);
                    Grid.SetColumn(resetBtn, 1);
                }


                var displayAttribute = attributes?.OfType<DisplayAttribute>().SingleOrDefault();
                var fieldSize = attributes?.OfType<FieldSizeAttribute>().SingleOrDefault();
                // A fixed width from FieldSizeAttribute is applied with left alignment, so the
                // editor does not stretch.
                if (fieldSize != null)
                {
                    e.Field.Content.Width = fieldSize.Width;
                    e.Field.Content.HorizontalAlignment = HorizontalAlignment.Left;
                }

                if (!standalone)
                {
                    var ctrl = e.Field.Content as Control;
                    if (ctrl != null)
                    {
                        ctrl.Foreground = this.ControlForeground;
                    }
                }
                // Uses the DisplayAttribute name when present, else the property name, with a
                // colon added once: "Port" becomes "Port:", while "Port:" stays as it is.
                var displayName = displayAttribute != null
                    ? displayAttribute.GetName()
                    : e.PropertyName;
                if (!displayName.EndsWith(":"))
                {
                    displayName += ":";
                }

                e.Field.Label = displayName;
                var displayDescription = displayAttribute?.GetDescription();
                if (!String.IsNullOrWhiteSpace(displayDescription))
                {
                    e.Field.Description = displayDescription;
                }


                if (!standalone)
                {
                    e.Field.Foreground = this.LabelForeground;
                }
                //visibility control, if exists
                var visAttributes =
                    attributes.OfType<VisibilityControlledAttribute>().SingleOrDefault();

                var advancedAttribute =
                    attributes.OfType<AdvancedPropertyAttribute>().SingleOrDefault();
                // Three cases: visibility-controlled and advanced fields show only when both flags
                // are true (ANDed); visibility-controlled only follows its bool member; advanced
                // only follows ShowAdvancedProperties.
                if (visAttributes != null && advancedAttribute != null)
                {
                    visibilityBinding = new Binding(visAttributes?.MemberName) { Mode = BindingMode.OneWay };
                    var advBinding = new Binding("ShowAdvancedProperties") { Source = this, Mode = BindingMode.OneWay };
                    var multiBinding = new MultiBinding.MultiBinding { Converter = new BooleanAnder(), Source1 = visibilityBinding, Source2 = advBinding };
                    visibilityBinding = multiBinding.ApplyToTarget(e.Field);
                    e.Field.SetBinding(UIElement.VisibilityProperty, visibilityBinding);
                }
                else if (visAttributes?.MemberName != null)
                {
                    visibilityBinding = new Binding(visAttributes?.MemberName) { Mode = BindingMode.OneWay, Converter = BoolToVisibilityConverter };
                    e.Field.SetBinding(UIElement.VisibilityProperty, visibilityBinding);
                }
                else if (advancedAttribute != null)
                {
                    var advBinding = new Binding("ShowAdvancedProperties") { Source = this, Mode = BindingMode.OneWay, Converter = BoolToVisibilityConverter };
                    e.Field.SetBinding(UIElement.VisibilityProperty, advBinding);
                }
                // Grouping runs after visibility so that the group attribute sees the finished
                // field.
                if (groupDisplay != null)
                {
                    groupDisplay.ApplyAttributeToDataField(this, CurrentItem, objType, attributes, e.PropertyName, e.Field);
                }

                e.Field.DescriptionViewerPosition = DataFieldDescriptionViewerPosition.BesideLabel;
                // Moves the editor out of its DataField. Once the field is placed, the editor
                // takes the field's index in its StackPanel and the field is removed; if the field
                // is not in the panel, the editor is appended. If the parent is not a StackPanel,
                // nothing is inserted.
                var standalonefield = attributes?.OfType<StandaloneField>().SingleOrDefault();
                if (standalonefield != null)
                {
                    var content = e.Field.Content;
                    content.Margin = new Thickness(0, 8, 0, 0);
                    if (visibilityBinding != null)
                    {
                        // The visibility binding is copied onto the moved content, because the
                        // DataField that carried it is taken out of the panel.
                        content.SetBinding(UIElement.VisibilityProperty, visibilityBinding);
                    }
                    e.Field.Content = null;

                    var field = e.Field;
                    Dispatcher.BeginInvoke(() =>
                    {
                        var parent = field.Parent as StackPanel;
                        if (parent != null)
                        {
                            if (parent.Children.Contains(field))
                            {
                                var index = parent.Children.IndexOf(field);
                                parent.Children.Insert(index, content);
                                parent.Children.Remove(field);
                            }
                            else
                            {
                                parent.Children.Add(content);
                            }
                        }
                    });

                }


                // Recorded after every step, so DataFields holds the final field, which the
                // alignment pass reads.
                if (e.Field != null)
                {
                    this.DataFields[e.PropertyName] = e.Field;
                }

            }
            catch (Exception ex)
            {
                Messages.SendError("Error generating form: " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the cached manager for the type or creates and stores one; the lookup and the
        /// insert happen under one lock, so two callers never create two managers for the same
        /// type.
        /// </summary>
        internal static ResourceManager GetResourceManager(Type resourceType)
        {

            lock (ResourceManagerLocker)
            {
                if (ResourceManagers.ContainsKey(resourceType))
                {
                    return ResourceManagers[resourceType];
                }
                var resMan = new ResourceManager(resourceType);
                ResourceManagers[resourceType] = resMan;
                return resMan;
            }

        }

        /// <summary>
        /// Focusing the form starts an edit on an EvvofenViewModelBase item that is not already
        /// editing. The two-way IsEditing binding then carries that state to CurrentlyEditing,
        /// which enables the buttons and locks the tabs.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // If we're editing the item via a control, dont set editing, 
            // otherwise, start editing (for view-only fields)
            if (!ChangingItem)
            {
                var item = CurrentItem as EvvofenViewModelBase;
                if (item != null)
                {
                    if (!item.IsEditing)
                    {
                        item.BeginEdit();
                    }
                }
            }
        }
    }
}
