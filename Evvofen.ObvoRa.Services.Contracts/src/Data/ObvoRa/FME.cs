/*
 * Adds nothing to Expansion528; it is internal by default because no modifier is given.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    class FME : Expansion528
    {
    }
}
