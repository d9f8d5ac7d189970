// Stands in for the AdaptiveCards package (object model): card actions.
namespace AdaptiveCards
{
    /// <summary>
    /// A button of a card.
    /// </summary>
    public abstract class AdaptiveAction : AdaptiveTypedElement
    {
        public string Title { get; set; }
    }

    /// <summary>
    /// Submits the values of the card's inputs, keyed by input Id, to the card's host.
    /// </summary>
    public class AdaptiveSubmitAction : AdaptiveAction
    {
        public const string TypeName = "Action.Submit";

        public AdaptiveSubmitAction() => Type = TypeName;
    }
}
