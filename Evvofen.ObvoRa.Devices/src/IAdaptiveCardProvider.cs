/*
 * Contract for supplying AdaptiveCards cards and for handling an action submitted from a card,
 * along with its input values keyed by string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AdaptiveCards;

namespace Evvofen.ObvoRa.Devices
{
	public interface IAdaptiveCardProvider
	{
		Task<AdaptiveCard[]> GetCardsAsync();
		Task OnAdaptiveActionAsync(AdaptiveCard card, AdaptiveAction action, IReadOnlyDictionary<string, string> inputs);
	}
}
