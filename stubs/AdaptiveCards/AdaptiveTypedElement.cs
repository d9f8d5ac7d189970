// Stands in for the AdaptiveCards package (object model): the typed element base, elements, inputs and choices.
using System.Collections.Generic;
using System.Threading;

namespace AdaptiveCards
{
    /// <summary>
    /// A process-wide unique id given to each element so that a renderer can tell two elements
    /// with the same Id apart.
    /// </summary>
    public struct AdaptiveInternalID
    {
        private static long _last;

        private readonly long _value;

        private AdaptiveInternalID(long value) => _value = value;

        public static AdaptiveInternalID Next() => new AdaptiveInternalID(Interlocked.Increment(ref _last));

        public override bool Equals(object obj) => obj is AdaptiveInternalID other && other._value == _value;

        public override int GetHashCode() => _value.GetHashCode();

        public override string ToString() => _value.ToString();

        public static bool operator ==(AdaptiveInternalID a, AdaptiveInternalID b) => a._value == b._value;

        public static bool operator !=(AdaptiveInternalID a, AdaptiveInternalID b) => a._value != b._value;
    }

    /// <summary>
    /// Anything with a JSON "type": cards, elements and actions.
    /// </summary>
    public abstract class AdaptiveTypedElement
    {
        public string Type { get; set; }

        public string Id { get; set; }

        public AdaptiveInternalID InternalID { get; set; }

        /// <summary>
        /// Properties that are not part of the schema, kept with the element.
        /// </summary>
        public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
    }

    /// <summary>
    /// An element of a card body.
    /// </summary>
    public abstract class AdaptiveElement : AdaptiveTypedElement
    {
    }

    /// <summary>
    /// A body element that collects a value; its Id is the key of the submitted value.
    /// </summary>
    public abstract class AdaptiveInput : AdaptiveElement
    {
        public string Label { get; set; }

        /// <summary>
        /// The card may not be submitted while this input is empty.
        /// </summary>
        public bool IsRequired { get; set; }
    }

    public enum AdaptiveChoiceInputStyle
    {
        Compact,
        Expanded,
    }

    /// <summary>
    /// One entry of a choice set: the text shown and the value submitted.
    /// </summary>
    public class AdaptiveChoice
    {
        public string Title { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// A choice among fixed values. Value holds the chosen value (comma separated when
    /// IsMultiSelect).
    /// </summary>
    public class AdaptiveChoiceSetInput : AdaptiveInput
    {
        public const string TypeName = "Input.ChoiceSet";

        public AdaptiveChoiceSetInput() => Type = TypeName;

        public string Value { get; set; }

        public bool IsMultiSelect { get; set; }

        public AdaptiveChoiceInputStyle Style { get; set; }

        public List<AdaptiveChoice> Choices { get; set; } = new List<AdaptiveChoice>();
    }

    /// <summary>
    /// A number between Min and Max.
    /// </summary>
    public class AdaptiveNumberInput : AdaptiveInput
    {
        public const string TypeName = "Input.Number";

        public AdaptiveNumberInput() => Type = TypeName;

        public double Value { get; set; } = double.NaN;

        public double Min { get; set; } = double.NaN;

        public double Max { get; set; } = double.NaN;
    }
}
