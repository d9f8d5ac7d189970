/*
 * Has no members; MicStation528 uses it as its display language.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Language
    {
    }
}
