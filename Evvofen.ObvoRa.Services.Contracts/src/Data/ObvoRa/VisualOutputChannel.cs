/*
 * Adds nothing to OutputChannel beyond having its own type.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class VisualOutputChannel : OutputChannel
    {
    }
}
