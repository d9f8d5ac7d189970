/*
 * Declares the serializable shapes of two microphone-template formats: an older Mic528 layout of
 * buttons, scroll boxes and text-table entries, and a touch layout of pages that hold positioned
 * widgets. Every type is a DataContract with an empty namespace, and every member sets
 * EmitDefaultValue to false, so null, 0 and false values are left out of the written output and
 * come back as defaults when read. The touch widgets share the abstract TouchMicTemplateObject
 * base, which sets each widget's ObjectTypeName through its constructor and lists the subclasses
 * as known types. A TouchMicTemplate holds pages, and each page keeps one typed list per widget
 * kind.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model.MicTemplates
{
    #region Backwards Compatible Mic Template Definitions

    /// <summary>
    /// One button of a Mic528Template. The nullable ints are written whenever they are set, even to
    /// 0, because their default is null. IsLogout and ID are plain value types, so false and 0 are
    /// dropped and read back as the same defaults: a button with ID 0 and IsLogout false writes
    /// neither field.
    /// </summary>
    [DataContract(Namespace = "", Name = "Mic528Button")]
    public class Mic528Button
    {
        [DataMember(EmitDefaultValue = false)]
        public int? EntryCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ButtonActionID { get; set; }

        /// <summary>
        /// Omitted when null, so readers must treat a missing ScrollBox as a button with no scroll
        /// box.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Mic528ScrollBox ScrollBox { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? TextColorID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? BackgroundColorID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsLogout { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Caption2 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Caption1 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }
    }

    /// <summary>
    /// A scrollable list attached to a button. All its colour settings are nullable IDs, so an
    /// unset colour stays distinct from colour ID 0, which is still written.
    /// </summary>
    [DataContract(Namespace = "", Name = "Mic528ScrollBox")]
    public class Mic528ScrollBox
    {
        /// <summary>
        /// Omitted only when null. An empty list is not the default value, so it is still written
        /// as an empty element.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<Mic528ScrollItem> ScrollItems { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? SelectedItemTextColorID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ItemTextColorID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? TitleTextColorID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? SelectedItemBackgroundColorID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ItemBackgroundColorID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? TitleBackgroundColorID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? Width { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Title { get; set; }
    }

    /// <summary>
    /// One entry of a scroll box. ItemActionID and EntryCode are both nullable, so an item may set
    /// either, both or neither, and only the ones that are set are written.
    /// </summary>
    [DataContract(Namespace = "", Name = "Mic528ScrollBox")]
    public class Mic528ScrollItem
    {
        [DataMember(EmitDefaultValue = false)]
        public string Text { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ItemActionID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? EntryCode { get; set; }
    }

    /// <summary>
    /// Root of the older layout, with buttons and text-table entries held as separate lists. ID and
    /// ButtonWidth are plain ints, so a width of 0 is never written. DefaultTextColorID and
    /// DefaultButtonColorID are nullable and are written even when they are 0.
    /// </summary>
    [DataContract(Namespace = "", Name = "Mic528Template")]
    public class Mic528Template
    {
        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<Mic528TextTableEntry> TextTableEntries { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<Mic528Button> ButtonList { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DefaultTextColorID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DefaultButtonColorID { get; set; }

        /// <summary>
        /// False is omitted, so an absent element reads back as a disabled keypad.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool EnableKeypad { get; set; }

        /// <summary>
        /// Nullable, so an unset timeout (null, not written) stays distinct from an explicit 0,
        /// which is written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? LockTimeout { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ButtonWidth { get; set; }
    }

    /// <summary>
    /// Pairs a numeric ID with its text. An entry with ID 0 writes only its Text.
    /// </summary>
    [DataContract(Namespace = "", Name = "Mic528TextTableEntry")]
    public class Mic528TextTableEntry
    {
        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Text { get; set; }
    }

    #endregion Backwards Compatible Mic Template Definitions

    #region Touch Mic Template Definitions

    /// <summary>
    /// Root of the touch layout. Height and Width are plain ints, so a size of 0 is not written.
    /// IsHorizontal and Overridable are nullable bools: null means unset and is omitted, while an
    /// explicit false is written.
    /// </summary>
    [DataContract(Namespace = "", Name = "TouchMicTemplate")]
    public class TouchMicTemplate
    {
        /// <summary>
        /// The landscape and vertical backgrounds each carry a hash and a filename. All four are
        /// independent strings, and any of them may be absent from the output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string BackgroundImageHash { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string VerticalBackgroundImageHash { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<TouchMicTemplatePage> Pages { get; set; }

        /// <summary>
        /// Template ID -> Name
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<int, string> AlternateMicTemplates { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string HeaderBackgroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string HeaderTextColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }
                
        [DataMember(EmitDefaultValue = false)]
        public int Height { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? IsHorizontal { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Width { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string LanguageCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? Overridable { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BackgroundImageFilename { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string VerticalBackgroundImageFilename { get; set; }
    }

    /// <summary>
    /// The KnownType list names the five concrete widgets so that DataContractSerializer accepts
    /// them wherever this abstract base is the declared type. A new widget subclass must also be
    /// added here, or serializing it through a base-typed member throws.
    /// </summary>
    [KnownType(typeof(TouchMicTemplateActionButton))]
    [KnownType(typeof(TouchMicTemplateIconPanel))]
    [KnownType(typeof(TouchMicTemplateZonePicker))]
    [KnownType(typeof(TouchMicTemplateDataEntry))]
    [KnownType(typeof(TouchMicTemplateFasWidget))]
    [DataContract(Namespace = "", Name = "TouchMicTemplateObject")]
    public abstract class TouchMicTemplateObject
    {
        /// <summary>
        /// Each subclass passes its TypeName constant here, so a new widget starts with a matching
        /// ObjectTypeName; for example, new TouchMicTemplateZonePicker() starts with "zone_picker".
        /// </summary>
        protected TouchMicTemplateObject(string objectTypeName)
        {
            ObjectTypeName = objectTypeName;
        }
        
        [DataMember(EmitDefaultValue = false)]
        public int Height { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Width { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Left { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Top { get; set; }

        /// <summary>
        /// Key marks ID as the identity property for DataAnnotations-aware consumers. Like the
        /// other plain ints, an ID of 0 is not written.
        /// </summary>
        [Key]
        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }

        /// <summary>
        /// Settable and serialized, so a value that is read replaces the one the constructor set.
        /// DataContractSerializer does not run constructors when reading, so there the value comes
        /// only from the payload and is null if the element is missing.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ObjectTypeName { get; set; }
    }

    /// <summary>
    /// Confirm false, Index 0, ActionID 0, ResultId 0 and FontSize 0.0 are all omitted on write and
    /// read back as the same defaults.
    /// </summary>
    [DataContract(Namespace = "", Name = "TouchMicTemplateActionButton")]
    public class TouchMicTemplateActionButton : TouchMicTemplateObject
    {
        public const string TypeName = "action_button";

        public TouchMicTemplateActionButton() : base(TypeName)
        {
            
        }
        
        [DataMember(EmitDefaultValue = false)]
        public string Caption { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ActionID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Confirm { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TextColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Index { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public double FontSize { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ResultId { get; set; }

        /// <summary>
        /// A free string rather than an enum, so no converter or EnumDataType check applies to it.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ActionType { get; set; }
    }

    [DataContract(Namespace = "", Name = "TouchMicTemplateZonePicker")]
    public class TouchMicTemplateZonePicker : TouchMicTemplateObject
    {
        public const string TypeName = "zone_picker";

        public TouchMicTemplateZonePicker() : base(TypeName)
        {
            
        }

        [DataMember(EmitDefaultValue = false)]
        public List<int> ZoneGroupIDs { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<string> ZoneGroupNames { get; set; }

        /// <summary>
        /// StringEnumConverter makes Json.NET write the member name instead of its number, and
        /// EnumDataType lets DataAnnotations validation reject values that are not defined in
        /// DestinationType. Because the property is nullable, an unset destination is omitted
        /// rather than written as the enum's zero member.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [EnumDataType(typeof(DestinationType))]
        [JsonConverter(typeof(StringEnumConverter))]
        public DestinationType? DestinationType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string HeaderText { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<int> ZoneIDs { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<int> AccessCodes { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<string> ZoneNames { get; set; }

        /// <summary>
        /// False is omitted, so a picker with no MultiSelect element reads back as single-select.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool MultiSelect { get; set; }
    }

    /// <summary>
    /// IsNumeric false is omitted, so a missing element reads back as a non-numeric entry.
    /// </summary>
    [DataContract(Namespace = "", Name = "TouchMicTemplateDataEntry")]
    public class TouchMicTemplateDataEntry : TouchMicTemplateObject
    {
        public const string TypeName = "data_entry";

        public TouchMicTemplateDataEntry() : base(TypeName)
        {
            
        }

        [DataMember(EmitDefaultValue = false)]
        public bool IsNumeric { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Prompt { get; set; }
    }

    [DataContract(Namespace = "", Name = "TouchMicTemplateFasWidget")]
    public class TouchMicTemplateFasWidget : TouchMicTemplateObject
    {
        /// <summary>
        /// Sets the ObjectTypeName that each instance of this widget carries.
        /// </summary>
        public const string TypeName = "fasScreen";

        public TouchMicTemplateFasWidget() : base(TypeName)
        {
            
        }

        [DataMember(EmitDefaultValue = false)]
        public string FlightServiceIpAddress { get; set; }

        /// <summary>
        /// The three Show flags are nullable, so null (unset) is omitted while an explicit false is
        /// still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? ShowAllFlightsAtGate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? ShowDepartures { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? ShowArrivals { get; set; }
    }

    /// <summary>
    /// IconTextColor exists both here and on each TouchMicTemplateActionIcon, and the two are
    /// stored independently.
    /// </summary>
    [DataContract(Namespace = "", Name = "TouchMicTemplateIconPanel")]
    public class TouchMicTemplateIconPanel : TouchMicTemplateObject
    {
        public const string TypeName = "icon_panel";

        public TouchMicTemplateIconPanel() : base(TypeName)
        {
            
        }

        [DataMember(EmitDefaultValue = false)]
        public List<TouchMicTemplateActionIcon> Icons { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IconTextColor { get; set; }
    }

    /// <summary>
    /// Not derived from TouchMicTemplateObject, so it has no ObjectTypeName or Left/Top position.
    /// In this file it appears only inside TouchMicTemplateIconPanel.Icons.
    /// </summary>
    [DataContract(Namespace = "", Name = "TouchMicTemplateActionIcon")]
    public class TouchMicTemplateActionIcon
    {
        /// <summary>
        /// Nullable, unlike TouchMicTemplateActionButton.ActionID, so an icon can carry no action
        /// while a set value of 0 is still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? ActionID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Height { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Width { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TargetUrl { get; set; }

        /// <summary>
        /// A plain int, so a refresh interval of 0 is omitted and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int RefreshMs { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Caption { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IconTextColor { get; set; }

        /// <summary>
        /// Written by member name through StringEnumConverter and checked against IconVisualTypes
        /// by EnumDataType. When null, it is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(IconVisualTypes))]
        public IconVisualTypes? IconType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IconUrl { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ZoneId { get; set; }
    }

    /// <summary>
    /// Stores widgets in one list per concrete type instead of a list of the abstract base. Each
    /// list therefore serializes with its declared element type and does not rely on the known-type
    /// lookup.
    /// </summary>
    [DataContract(Namespace = "", Name = "TouchMicTemplatePage")]
    public class TouchMicTemplatePage
    {
        [DataMember(EmitDefaultValue = false)]
        public string PageTypeName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int PageNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<TouchMicTemplateActionButton> Buttons { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<TouchMicTemplateIconPanel> IconPanels { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<TouchMicTemplateZonePicker> Pickers { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<TouchMicTemplateDataEntry> DataEntries { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<TouchMicTemplateFasWidget> FasWidgets { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Width { get; set; }

        /// <summary>
        /// PickerId and DataEntryId are nullable, so a page with neither omits both, while a set
        /// value of 0 is still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? PickerId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DataEntryId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Height { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BackgroundImageName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string VerticalBackgroundImageName { get; set; }
    }
    
    #endregion Touch Mic Template Definitions
}
