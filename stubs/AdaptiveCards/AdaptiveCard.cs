// Stands in for the AdaptiveCards package (object model): the card, its body elements and actions.
using System.Collections.Generic;

namespace AdaptiveCards
{
    /// <summary>
    /// A card: a schema version, a body of elements and a list of actions.
    /// </summary>
    public class AdaptiveCard : AdaptiveTypedElement
    {
        public const string TypeName = "AdaptiveCard";

        public AdaptiveCard(string version)
        {
            Type = TypeName;
            Version = version;
        }

        public string Version { get; set; }

        public string Title { get; set; }

        public List<AdaptiveElement> Body { get; set; } = new List<AdaptiveElement>();

        public List<AdaptiveAction> Actions { get; set; } = new List<AdaptiveAction>();
    }
}
