/*
 * Adds nothing to Expansion528; it exists as a separate type.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Sidekick : Expansion528
    {
    }
}
