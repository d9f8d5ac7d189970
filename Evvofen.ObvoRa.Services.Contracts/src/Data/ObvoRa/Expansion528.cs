/*
 * Empty base of FME and Sidekick, which lets MicStation528.Sidekicks hold either.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Expansion528
    {
    }
}
