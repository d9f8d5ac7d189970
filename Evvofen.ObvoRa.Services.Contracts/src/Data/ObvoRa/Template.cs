/*
 * Empty base of Template528; MicStation528 holds the derived type.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Template
    {
    }
}
